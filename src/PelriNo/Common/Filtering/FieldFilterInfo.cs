using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using PelriNo.Xpo;

namespace PelriNo.Common.Filtering
{
    public class FieldFilterInfo
    {
        public FieldFilterInfo(string fieldName, DbType dbType) : this(fieldName, dbType, null, false)
        {
        }

        // isRange: the lookup takes a from (Value1) and a to (Value2) value.
        public FieldFilterInfo(string fieldName, DbType dbType, LookUpField lookUp, bool isRange)
        {
            FieldName = fieldName;
            DbType = dbType;
            LookUp = lookUp;
            IsRange = isRange;
            Caption = Regex.Replace(fieldName, "(?<=[a-z])([A-Z])", " $1");
        }

        public string FieldName { get; }
        public DbType DbType { get; }
        public LookUpField LookUp { get; }
        public bool IsRange { get; }
        public string Caption { get; set; }
        public bool Checked { get; set; }
        public string GroupName { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public bool IsDate => DbType == DbType.Date || DbType == DbType.DateTime;

        // A date takes whole days from Value1 to Value2; null when no value is given.
        public CriteriaOperator GetCriteria()
        {
            if (IsDate)
                return GetRange(IsEmpty(Value1) ? null : (object)Convert.ToDateTime(Value1).Date,
                                IsEmpty(Value2) ? null : (object)Convert.ToDateTime(Value2).Date.AddDays(1), BinaryOperatorType.Less);
            if (IsRange) return GetRange(Value1, Value2, BinaryOperatorType.LessOrEqual);
            return IsEmpty(Value1) ? null : new BinaryOperator(FieldName, Value1);
        }

        CriteriaOperator GetRange(object from, object to, BinaryOperatorType toOperator)
        {
            CriteriaOperator lower = IsEmpty(from) ? null : new BinaryOperator(FieldName, from, BinaryOperatorType.GreaterOrEqual);
            CriteriaOperator upper = IsEmpty(to) ? null : new BinaryOperator(FieldName, to, toOperator);
            return lower is null ? upper : upper is null ? lower : new GroupOperator(GroupOperatorType.And, lower, upper);
        }

        static bool IsEmpty(object value) => value == null || value is DBNull || value as string == string.Empty;
    }

    public class FieldFilterInfoCollection : List<FieldFilterInfo>
    {
        // The WHERE text of the ticked filters, joined with And.
        public string GetMsSqlWhere() => string.Join(" And ", this.Where(f => f.Checked).Select(f => CriteriaToWhereClauseHelper.GetMsSqlWhere(f.GetCriteria())).Where(s => s.Length > 0));
    }
}
