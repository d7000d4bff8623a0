// Stand-in for DevExpress XtraEditors: editors over WinForms text/check boxes; repository items format the display text.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime }
    public enum DefaultBoolean { Default, True, False }
    public enum Locations { Default, Right }
    public class FormatInfo { public FormatType FormatType; public string FormatString; }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, DateTime }
    public class MaskProperties { public MaskType MaskType; public string EditMask; public bool UseMaskAsDisplayFormat; }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Close }
    public enum TextEditStyles { Standard, HideTextEditor }
    public class EditorButton { public ButtonPredefines Kind; }
    public class ButtonPressedEventArgs : EventArgs { public ButtonPressedEventArgs(EditorButton b) { Button = b; } public EditorButton Button { get; } }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string text) { Value = value; DisplayText = text; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component
    {
        public event EventHandler Enter;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public string GetDisplayText(object value) => GetDisplayText(this, value);
        internal string GetDisplayText(object sender, object value)
        {
            var e = new CustomDisplayTextEventArgs(value, value == null || value is DBNull ? "" : Format(value));
            CustomDisplayText?.Invoke(sender, e);
            return e.DisplayText;
        }
        protected virtual string Format(object v)
        {
            string f = DisplayFormat.FormatString;
            return DisplayFormat.FormatType == FormatType.None || string.IsNullOrEmpty(f) ? Convert.ToString(v, CultureInfo.CurrentCulture)
                : string.Format(CultureInfo.CurrentCulture, f.Contains("{") ? f : "{0:" + f + "}", v);
        }
        internal void RaiseEnter(object sender) => Enter?.Invoke(sender, EventArgs.Empty);
    }
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
        protected override string Format(object v) => Mask.UseMaskAsDisplayFormat && Mask.MaskType != MaskType.None && v is IFormattable f
            ? f.ToString(Mask.EditMask, CultureInfo.CurrentCulture) : base.Format(v);
    }
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public Collection<EditorButton> Buttons { get; } = new Collection<EditorButton> { new EditorButton() };
        public TextEditStyles TextEditStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;
        internal void RaiseButtonClick(object sender, EditorButton b) => ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(b));
    }
    public class RepositoryItemSpinEdit : RepositoryItemTextEdit { public decimal MinValue, MaxValue; }
    public class RepositoryItemCheckEdit : RepositoryItem { }
    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
        public RepositoryItemDateEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d"; }
    }
}

namespace DevExpress.XtraEditors
{
    public class BaseEdit : Control
    {
        RepositoryItem _properties;
        object _value;
        protected bool Updating;
        public BaseEdit() { Height = 22; }
        public event EventHandler EditValueChanged;
        public RepositoryItem Properties => _properties ?? (_properties = CreateProperties());
        protected virtual RepositoryItem CreateProperties() => new RepositoryItem();
        public object EditValue
        {
            get => _value;
            set
            {
                bool same = Equals(_value, value);
                _value = value;
                if (!Updating) ShowValue();
                if (!same) EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        // A value the user entered: what is shown stays as typed.
        protected void SetValue(object v) { Updating = true; try { EditValue = v; } finally { Updating = false; } }
        protected virtual void ShowValue() { }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (HasChildren) Controls[0].Focus(); }
    }

    // Shows the display text, or the value's own text while focused; typed text is parsed into EditValue.
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBox { Dock = DockStyle.Fill };
        public TextEdit()
        {
            Controls.Add(Box);
            Box.Enter += (s, e) => { SetText(EditText); Properties.RaiseEnter(this); };
            Box.Leave += (s, e) => SetText(Properties.GetDisplayText(this, EditValue));
            Box.TextChanged += (s, e) => { if (!Updating) SetValue(Parse(Box.Text)); OnTextChanged(e); };
        }
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemTextEdit();
        public override string Text { get => Box.Text; set => Box.Text = value; }
        protected virtual Type ValueType => EditValue?.GetType() ?? (Properties.Mask.MaskType == MaskType.Numeric ? typeof(decimal) : typeof(string));
        protected virtual string EditText => Convert.ToString(EditValue, CultureInfo.CurrentCulture);
        object Parse(string text)
        {
            Type t = ValueType;
            if (t == typeof(string)) return text;
            if (text.Trim() == "") return t == typeof(DateTime) ? null : Activator.CreateInstance(t);
            try { return Convert.ChangeType(text, t, CultureInfo.CurrentCulture); }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException) { return EditValue; }
        }
        protected override void ShowValue() => SetText(Box.Focused ? EditText : Properties.GetDisplayText(this, EditValue));
        void SetText(string text) { Updating = true; try { Box.Text = text; } finally { Updating = false; } }
        protected override void OnCreateControl() { base.OnCreateControl(); ShowValue(); }
    }

    public class ButtonEdit : TextEdit
    {
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemButtonEdit();
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Box.Visible = Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            foreach (EditorButton b in Properties.Buttons)
            {
                var button = new Button { Text = b.Kind == ButtonPredefines.Close ? "x" : "...", Name = b.Kind.ToString(), Dock = DockStyle.Right, Width = 28 };
                button.Click += (s, e) => Properties.RaiseButtonClick(this, b);
                Controls.Add(button);
            }
        }
    }

    // Typed text may pass MinValue/MaxValue; Value follows the text.
    public class SpinEdit : TextEdit
    {
        public SpinEdit() { EditValue = 0m; }
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemSpinEdit();
        protected override Type ValueType => typeof(decimal);
        public decimal Value { get => Convert.ToDecimal(EditValue ?? 0m); set => EditValue = value; }
    }

    public class DateEdit : TextEdit
    {
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemDateEdit();
        protected override Type ValueType => typeof(DateTime);
        protected override string EditText => Properties.GetDisplayText(this, EditValue);
    }

    public class CheckEdit : BaseEdit
    {
        readonly CheckBox _box = new CheckBox { Dock = DockStyle.Fill };
        public CheckEdit() { EditValue = false; Controls.Add(_box); _box.CheckedChanged += (s, e) => SetValue(_box.Checked); }
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemCheckEdit();
        public bool Checked { get => _box.Checked; set => _box.Checked = value; }
        public override string Text { get => _box.Text; set => _box.Text = value; }
        protected override void ShowValue() => _box.Checked = EditValue is true;
    }

    public class PanelControl : Panel, ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
}
