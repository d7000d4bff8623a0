// Stand-in for DevExpress XtraEditors: editors over WinForms text/check boxes; repository items format the display text.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
public enum FormatType { None, Numeric, DateTime }
public enum DefaultBoolean { Default, True, False }
public enum Locations { Default, Right }
public class FormatInfo { public FormatType FormatType; public string FormatString; }
}

namespace DevExpress.XtraEditors.Mask {
public enum MaskType { None, Numeric }
public class MaskProperties { public MaskType MaskType; public string EditMask; public bool UseMaskAsDisplayFormat; }
}

namespace DevExpress.XtraEditors.Controls {
public enum ButtonPredefines { Ellipsis, Close }
public enum TextEditStyles { Standard, HideTextEditor }
public class EditorButton { public ButtonPredefines Kind; }
public class ButtonPressedEventArgs : EventArgs { public ButtonPressedEventArgs(EditorButton b) { Button = b; } public EditorButton Button { get; } }
public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
public class CustomDisplayTextEventArgs : EventArgs {
    public CustomDisplayTextEventArgs(object value, string text) { Value = value; DisplayText = text; }
    public object Value { get; } public string DisplayText { get; set; }
}
public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}

namespace DevExpress.XtraEditors.Repository {
public class RepositoryItem {
    public event EventHandler Enter;
    public event CustomDisplayTextEventHandler CustomDisplayText;
    public readonly FormatInfo DisplayFormat = new FormatInfo();
    public string GetDisplayText(object value) => GetDisplayText(this, value);
    internal string GetDisplayText(object sender, object v) {
        var e = new CustomDisplayTextEventArgs(v, v == null || v is DBNull ? "" : Format(v));
        CustomDisplayText?.Invoke(sender, e);
        return e.DisplayText;
    }
    internal virtual string Format(object v) {
        var f = DisplayFormat.FormatString;
        return DisplayFormat.FormatType == FormatType.None || string.IsNullOrEmpty(f) ? Convert.ToString(v) : string.Format(f.Contains("{") ? f : "{0:" + f + "}", v);
    }
    internal void RaiseEnter(object sender) => Enter?.Invoke(sender, EventArgs.Empty);
}
public class RepositoryItemTextEdit : RepositoryItem {
    public readonly MaskProperties Mask = new MaskProperties();
    /// <summary>
    /// Only numeric masks apply, and only as a format string; typed text is never restricted,
    /// unlike DevExpress masks, which block input that does not fit.
    /// </summary>
    internal string MaskText(object v) => Mask.MaskType != MaskType.None && v is IFormattable f ? f.ToString(Mask.EditMask, null) : null;
    internal override string Format(object v) => (Mask.UseMaskAsDisplayFormat ? MaskText(v) : null) ?? base.Format(v);
}
public class RepositoryItemButtonEdit : RepositoryItemTextEdit {
    public readonly EditorButton[] Buttons = { new EditorButton() };
    public TextEditStyles TextEditStyle;
    public event ButtonPressedEventHandler ButtonClick;
    internal void RaiseButtonClick(object sender, EditorButton b) => ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(b));
}
public class RepositoryItemSpinEdit : RepositoryItemTextEdit { public decimal MinValue, MaxValue; }
public class RepositoryItemCheckEdit : RepositoryItem { }
public class RepositoryItemDateEdit : RepositoryItemTextEdit { public RepositoryItemDateEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d"; } }
}

namespace DevExpress.XtraEditors {
public class BaseEdit : Control {
    internal readonly RepositoryItem P; internal bool Updating; object v;
    internal BaseEdit(RepositoryItem p) { P = p; Height = 22; }
    public event EventHandler EditValueChanged;
    public RepositoryItem Properties => P;
    public object EditValue {
        get => v;
        set {
            bool same = Equals(v, value);
            v = value;
            if (!Updating) ShowValue();
            if (!same) EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    internal void Quiet(Action a) { Updating = true; try { a(); } finally { Updating = false; } }
    internal virtual void ShowValue() { }
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (HasChildren) Controls[0].Focus(); }
}

// Shows the display text, or while focused the value in its mask (else its own text); typed text is parsed into EditValue.
public class TextEdit : BaseEdit {
    internal readonly TextBox Box = new TextBox { Dock = DockStyle.Fill };
    public TextEdit() : this(new RepositoryItemTextEdit()) { }
    internal TextEdit(RepositoryItem p) : base(p) {
        Controls.Add(Box);
        Box.Enter += (s, e) => { SetText(EditText); P.RaiseEnter(this); };
        Box.Leave += (s, e) => SetText(P.GetDisplayText(this, EditValue));
        Box.TextChanged += (s, e) => { if (!Updating) Quiet(() => EditValue = Parse(Box.Text)); OnTextChanged(e); };
    }
    public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)P;
    public override string Text { get => Box.Text; set => Box.Text = value; }
    internal virtual Type ValueType => EditValue?.GetType() ?? (Properties.Mask.MaskType == MaskType.Numeric ? typeof(decimal) : typeof(string));
    internal virtual string EditText => Properties.MaskText(EditValue) ?? Convert.ToString(EditValue);
    object Parse(string text) {
        var t = ValueType;
        if (t == typeof(string)) return text;
        if (text.Trim() == "") return t == typeof(DateTime) ? null : Activator.CreateInstance(t);
        try { return Convert.ChangeType(text, t); } catch { return EditValue; }
    }
    internal override void ShowValue() => SetText(Box.Focused ? EditText : P.GetDisplayText(this, EditValue));
    void SetText(string text) => Quiet(() => Box.Text = text);
    protected override void OnCreateControl() { base.OnCreateControl(); ShowValue(); }
}

public class ButtonEdit : TextEdit {
    public ButtonEdit() : base(new RepositoryItemButtonEdit()) { }
    public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)P;
    protected override void OnCreateControl() {
        base.OnCreateControl();
        Box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
        foreach (var b in Properties.Buttons) {
            // The buttons show the text x or ... rather than DevExpress's drawn glyphs.
            var k = new Button { Text = b.Kind == ButtonPredefines.Close ? "x" : "...", Name = b.Kind.ToString(), Dock = DockStyle.Right, Width = 28 };
            k.Click += (s, e) => Properties.RaiseButtonClick(this, b);
            Controls.Add(k);
        }
    }
}

// Typed text may pass MinValue/MaxValue; Value follows the text.
public class SpinEdit : TextEdit {
    /// <summary>
    /// No spin buttons are shown, unlike DevExpress SpinEdit, whose up and down buttons step the
    /// value.
    /// </summary>
    public SpinEdit() : base(new RepositoryItemSpinEdit()) { EditValue = 0m; }
    public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)P;
    internal override Type ValueType => typeof(decimal);
    public decimal Value { get => Convert.ToDecimal(EditValue ?? 0m); set => EditValue = value; }
}

public class DateEdit : TextEdit {
    /// <summary>
    /// No drop-down calendar is offered, unlike DevExpress DateEdit, so dates can only be typed.
    /// </summary>
    public DateEdit() : base(new RepositoryItemDateEdit()) { }
    public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)P;
    internal override Type ValueType => typeof(DateTime);
    internal override string EditText => P.GetDisplayText(this, EditValue);
}

public class CheckEdit : BaseEdit {
    readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };
    public CheckEdit() : base(new RepositoryItemCheckEdit()) { EditValue = false; Controls.Add(box); box.CheckedChanged += (s, e) => Quiet(() => EditValue = box.Checked); }
    public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)P;
    public bool Checked { get => box.Checked; set => box.Checked = value; }
    public override string Text { get => box.Text; set => box.Text = value; }
    internal override void ShowValue() => box.Checked = EditValue is true;
}

public class PanelControl : Panel, ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
}
