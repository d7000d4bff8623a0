/*
 * One field's condition on a filter form. Each condition becomes an XPO criteria, and all ticked
 * fields together become a SQL Server where clause. Dates filter on whole days between two values,
 * while other types match Value1 exactly. An empty value adds no condition.
 */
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
        // The form passes false as the last argument for every lookup filter; nothing here reads it.
        public FieldFilterInfo(string fieldName, DbType dbType, LookUpField lookUp = null, bool isRange = false)
        {
            FieldName = fieldName;
            IsDate = dbType == DbType.Date || dbType == DbType.DateTime;
            LookUp = lookUp;
            // Puts a space before each capital that follows a lower-case letter:
            // "PurchaseOrderDate" gives "Purchase Order Date".
            Caption = Regex.Replace(fieldName, "(?<=[a-z])([A-Z])", " $1");
        }

        public string FieldName { get; }
        public bool IsDate { get; }
        public LookUpField LookUp { get; }
        public string Caption { get; set; }
        public bool Checked { get; set; }
        public string GroupName { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }

        // A date takes whole days from Value1 to Value2.
        public CriteriaOperator GetCriteria()
        {
            // Value1 at 14:30 starts the range at midnight of that day. The upper bound is
            // midnight after Value2's day and is exclusive, so a time late on Value2's day still
            // matches. Either bound may be empty, which leaves that side open.
            if (IsDate)
                return Range(Empty(Value1) ? null : (object)Convert.ToDateTime(Value1).Date, Empty(Value2) ? null : (object)Convert.ToDateTime(Value2).Date.AddDays(1));
            // Value2 is ignored for types other than dates; an empty Value1 gives null, which
            // means no condition.
            return Empty(Value1) ? null : new BinaryOperator(FieldName, Value1);
        }

        CriteriaOperator Range(object from, object to)
        {
            CriteriaOperator lower = Empty(from) ? null : new BinaryOperator(FieldName, from, BinaryOperatorType.GreaterOrEqual);
            CriteriaOperator upper = Empty(to) ? null : new BinaryOperator(FieldName, to, BinaryOperatorType.Less);
            // Both bounds empty gives null, one bound gives that comparison alone, and both bounds
            // give an And group of the two.
            return lower is null ? upper : upper is null ? lower : new GroupOperator(GroupOperatorType.And, lower, upper);
        }

        /// <summary>
        /// Null, DBNull and the empty string count as empty; whitespace does not.
        /// </summary>
        static bool Empty(object value) => value == null || value is DBNull || value as string == "";
    }

    public class FieldFilterInfoCollection : List<FieldFilterInfo>
    {
        /// <summary>
        /// Terms of zero length are dropped before joining: two ticked fields giving A and B yield
        /// "A And B", and no ticked fields give an empty string.
        /// </summary>
        public string GetMsSqlWhere() => string.Join(" And ", this.Where(f => f.Checked).Select(f => CriteriaToWhereClauseHelper.GetMsSqlWhere(f.GetCriteria())).Where(s => s.Length > 0));
    }
}
