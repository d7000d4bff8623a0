// Stand-in for DevExpress XtraLayout: items (caption label + control) and groups stacked top to bottom, filling the width.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never }
}

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        string _text;
        LayoutVisibility _visibility;
        internal LayoutControlGroup Parent;
        internal LayoutControl Layout;
        internal Control Label;
        public string Name, CustomizationFormText;
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance = 5;
        public Locations TextLocation;
        public bool TextVisible = true;
        public string Text { get => _text; set { _text = value; Changed(); } }
        public LayoutVisibility Visibility { get => _visibility; set { _visibility = value; Changed(); } }
        internal bool IsShown => Visibility != LayoutVisibility.Never && (Parent == null || Parent.Expanded && Parent.IsShown);
        internal void Changed() => Layout?.PerformLayout();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        Control _control;
        internal int GridHeight;
        public Control Control { get => _control; set { _control = value; Changed(); } }
    }

    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        readonly LayoutControlGroup _group;
        internal LayoutGroupItemCollection(LayoutControlGroup group) { _group = group; }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BaseLayoutItem item) { base.InsertItem(index, item); item.Parent = _group; _group.SetLayout(_group.Layout); _group.Changed(); }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        bool _expanded = true;
        public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }
        public LayoutGroupItemCollection Items { get; }
        public bool Expanded { get => _expanded; set { _expanded = value; Changed(); } }
        public bool ExpandButtonVisible, GroupBordersVisible = true;
        public DefaultBoolean EnableIndentsWithoutBorders;
        public LayoutControlItem AddItem(string text, Control control) { var i = new LayoutControlItem { Text = text, Control = control }; Items.Add(i); return i; }
        // In layout order: by designer Location.Y, then as added; a group is followed by its items.
        internal IEnumerable<BaseLayoutItem> Ordered => Items.OrderBy(i => i.Location.Y);
        internal IEnumerable<BaseLayoutItem> All => Ordered.SelectMany(i => new[] { i }.Concat((i as LayoutControlGroup)?.All ?? new BaseLayoutItem[0]));
        internal void SetLayout(LayoutControl l) { Layout = l; foreach (var i in All) i.Layout = l; }
    }

    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize; }

    public class LayoutFocusHelper
    {
        readonly LayoutControl _layout;
        internal LayoutFocusHelper(LayoutControl layout) { _layout = layout; }
        public void FocusFirst()
        {
            foreach (var c in _layout.Items.OfType<LayoutControlItem>().Where(i => i.IsShown).Select(i => i.Control))
                if (c != null && (c.SelectNextControl(null, true, true, true, false) || c.CanSelect && c.Focus())) return;
        }
    }

    public class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup _root;
        bool _busy;
        public LayoutControl() { Root = new LayoutControlGroup { TextVisible = false, GroupBordersVisible = false }; AutoScroll = true; FocusHelper = new LayoutFocusHelper(this); }
        public LayoutControlGroup Root { get => _root; set { _root = value; value.SetLayout(this); PerformLayout(); } }
        public readonly OptionsCustomizationForm OptionsCustomizationForm = new OptionsCustomizationForm();
        public LayoutFocusHelper FocusHelper { get; }
        public List<BaseLayoutItem> Items => Root.All.ToList();
        public LayoutControlItem GetItemByControl(Control control) => Items.OfType<LayoutControlItem>().FirstOrDefault(i => i.Control == control);
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_busy) return;
            _busy = true;
            try
            {
                // Mono keeps ClientSize when a scroll bar shows and narrows DisplayRectangle; a new AutoScrollMinSize makes it re-check its bars.
                for (int i = 0, w = 0; i < 3 && w != InnerWidth(); i++)
                {
                    w = InnerWidth();
                    AutoScrollMinSize = new Size(i, Place(_root, 4, 4 + AutoScrollPosition.Y, w - 8, true, true, 0) - AutoScrollPosition.Y);
                }
            }
            finally { _busy = false; }
        }

        int InnerWidth() => System.Math.Min(ClientSize.Width, DisplayRectangle.Width);
        // Places an item at y and returns the y below it. A grid as the root's last item takes the height left.
        int Place(BaseLayoutItem item, int x, int y, int width, bool shown, bool last, int labelWidth)
        {
            shown &= item.Visibility != LayoutVisibility.Never;
            if (item is LayoutControlGroup g)
            {
                if (g.GroupBordersVisible && g.TextVisible)
                {
                    LabelOf(g, (g.ExpandButtonVisible ? (g.Expanded ? "[-] " : "[+] ") : "") + g.Text, shown, x, y, width);
                    if (shown) y += 26;
                    x += 8;
                    width -= 16;
                }
                var items = g.Ordered.ToList();
                int w = items.Where(i => i is LayoutControlItem && i.TextVisible && !string.IsNullOrEmpty(i.Text))
                    .Select(i => i.TextSize.Width > 0 ? i.TextSize.Width : TextRenderer.MeasureText(i.Text, Font).Width).DefaultIfEmpty().Max();
                for (int k = 0; k < items.Count; k++) y = Place(items[k], x, y, width, shown && g.Expanded, last && k == items.Count - 1, w);
                return y;
            }
            var it = (LayoutControlItem)item;
            Control c = it.Control;
            bool text = it.TextVisible && !string.IsNullOrEmpty(it.Text);
            if (text || it.Label != null) LabelOf(it, it.Text, shown && text, x, y + 3, labelWidth).Height = 18;
            if (c == null) return y;
            if (c.Parent != this) Controls.Add(c);
            c.Visible = shown;
            if (!shown) return y;
            int left = text ? labelWidth + it.TextToControlDistance : 0;
            if (last && c is XtraGrid.GridControl && it.GridHeight == 0) it.GridHeight = c.Height;
            c.SetBounds(x + left, y, width - left, last && it.GridHeight > 0 ? System.Math.Max(ClientSize.Height - 4 - y, 100) : it.GridHeight > 0 ? it.GridHeight : c.Height);
            return y + c.Height + 4;
        }

        // A group's caption is a flat button: a click on it expands or collapses the group when ExpandButtonVisible.
        Control LabelOf(BaseLayoutItem item, string text, bool visible, int x, int y, int width)
        {
            if (item.Label == null)
            {
                if (item is LayoutControlGroup g)
                {
                    var b = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, TabStop = false, BackColor = SystemColors.ControlLight };
                    b.Click += (s, e) => { if (g.ExpandButtonVisible) g.Expanded = !g.Expanded; };
                    item.Label = b;
                }
                else item.Label = new Label { AutoEllipsis = true };
                Controls.Add(item.Label);
            }
            item.Label.Text = text;
            item.Label.Visible = visible;
            item.Label.SetBounds(x, y, width, 22);
            return item.Label;
        }
    }
}
