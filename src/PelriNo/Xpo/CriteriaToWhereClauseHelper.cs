using System;
using System.Globalization;
using System.Linq;
using DevExpress.Data.Filtering;

namespace PelriNo.Xpo
{
    public static class CriteriaToWhereClauseHelper
    {
        // By BinaryOperatorType: Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual.
        static readonly string[] Operators = { "=", "<>", ">", "<", "<=", ">=" };

        // WHERE text for SQL Server; callers splice it into their SQL, so values are literals with quotes doubled.
        public static string GetMsSqlWhere(CriteriaOperator criteria)
        {
            switch (criteria)
            {
                case null:
                    return string.Empty;
                case GroupOperator group:
                    string[] parts = group.Operands.Select(GetMsSqlWhere).Where(s => s.Length > 0).ToArray();
                    return parts.Length == 0 ? string.Empty : "(" + string.Join(" " + group.OperatorType + " ", parts) + ")";
                case BinaryOperator binary:
                    return GetMsSqlWhere(binary.LeftOperand) + " " + Operators[(int)binary.OperatorType] + " " + GetMsSqlWhere(binary.RightOperand);
                case OperandProperty property:
                    return "[" + property.PropertyName + "]";
                case OperandValue operand:
                    return GetLiteral(operand.Value);
            }
            throw new NotSupportedException(criteria.GetType().Name);
        }

        static string GetLiteral(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _: return "Null";
                case bool b: return b ? "1" : "0";
                case DateTime date: return "'" + date.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case Guid guid: return "'" + guid.ToString("D") + "'";
                case string text: return "N'" + text.Replace("'", "''") + "'";
                case IFormattable number: return number.ToString(null, CultureInfo.InvariantCulture);
            }
            return "N'" + value.ToString().Replace("'", "''") + "'";
        }
    }
}
