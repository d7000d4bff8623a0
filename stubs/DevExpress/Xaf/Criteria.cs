// Stand-in for DevExpress Data.Filtering: criteria operators, evaluated against objects in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace DevExpress.Data.Filtering {
public abstract class CriteriaOperator {
    internal abstract object Eval(object o);
    internal static bool Fit(CriteriaOperator c, object o) => ReferenceEquals(c, null) || Equals(c.Eval(o), true);
}

public class OperandProperty : CriteriaOperator {
    public OperandProperty(string propertyName) { PropertyName = propertyName; }
    public string PropertyName { get; }
    internal override object Eval(object o) { foreach (var p in PropertyName.Split('.')) o = o?.GetType().GetProperty(p)?.GetValue(o); return o; }
}

public class OperandValue : CriteriaOperator {
    public OperandValue(object value) { Value = value; }
    public object Value { get; }
    internal override object Eval(object o) => Value;
}

/// <summary>
/// Only the six comparisons exist here, and their order indexes the result array in Eval;
/// DevExpress also has arithmetic and bitwise operator types.
/// </summary>
public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual }

public class BinaryOperator : CriteriaOperator {
    public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
    public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), new OperandValue(value), type) { }
    public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
    public CriteriaOperator LeftOperand { get; }
    public CriteriaOperator RightOperand { get; }
    public BinaryOperatorType OperatorType { get; }
    static object N(object v) => v is Enum ? Convert.ToInt64(v) : v is PersistentBase ? Session.Key(v) : v;
    // Compares by Equals, or IComparable once the right value is converted to the left one's type.
    internal override object Eval(object o) {
        object a = N(LeftOperand.Eval(o)), b = N(RightOperand.Eval(o));
        if (a is IConvertible && b is IConvertible && a.GetType() != b.GetType()) try { b = Convert.ChangeType(b, a.GetType()); } catch (Exception) { }
        int? c = Equals(a, b) ? 0 : a is IComparable x && a.GetType() == b?.GetType() ? x.CompareTo(b) : (int?)null;
        return new[] { c == 0, c != 0, c > 0, c < 0, c <= 0, c >= 0 }[(int)OperatorType];
    }
}

public enum GroupOperatorType { And, Or }

public class GroupOperator : CriteriaOperator {
    public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands = operands.Where(x => !ReferenceEquals(x, null)).ToList(); }
    public List<CriteriaOperator> Operands { get; }
    public GroupOperatorType OperatorType { get; }
    internal override object Eval(object o) => OperatorType == GroupOperatorType.And ? Operands.All(x => Fit(x, o)) : Operands.Any(x => Fit(x, o));
}
}
