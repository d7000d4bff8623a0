/*
 * Turns a DevExpress criteria tree into SQL Server WHERE text by recursion. Groups join their
 * non-empty parts with the group's operator name (And or Or) inside parentheses. Binary operators
 * map through Operators, properties become bracketed column names, and values become literals. A
 * null criteria gives "", and any other node type throws NotSupportedException.
 */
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

        public static string GetMsSqlWhere(CriteriaOperator criteria)
        {
            switch (criteria)
            {
                case null:
                    return "";
                case GroupOperator g:
                    // Empty parts drop out, so a group holding only null operands yields "" and
                    // vanishes from its parent; e.g. And(A = 1, null) gives "([A] = 1)".
                    string[] parts = g.Operands.Select(GetMsSqlWhere).Where(s => s.Length > 0).ToArray();
                    return parts.Length == 0 ? "" : "(" + string.Join(" " + g.OperatorType + " ", parts) + ")";
                case BinaryOperator b:
                    // The operator type's numeric value indexes Operators, e.g. Greater (2) gives
                    // ">".
                    return GetMsSqlWhere(b.LeftOperand) + " " + Operators[(int)b.OperatorType] + " " + GetMsSqlWhere(b.RightOperand);
                case OperandProperty p:
                    return "[" + p.PropertyName + "]";
                case OperandValue v:
                    switch (v.Value)
                    {
                        case null:
                        case DBNull _: return "Null";
                        case bool x: return x ? "1" : "0";
                        // Dates are written in ISO form with milliseconds, which SQL Server reads
                        // the same in any language setting.
                        case DateTime x: return "'" + x.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        case Guid x: return "'" + x + "'";
                        // Numbers use the invariant culture, so decimals always get a dot.
                        case IFormattable x: return x.ToString(null, CultureInfo.InvariantCulture);
                    }
                    // Other values become Unicode string literals with single quotes doubled, e.g.
                    // it's becomes N'it''s'.
                    return "N'" + v.Value.ToString().Replace("'", "''") + "'";
            }
            throw new NotSupportedException(criteria.GetType().Name);
        }
    }
}
