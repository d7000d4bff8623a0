// Stand-in for DevExpress XtraLayout: items (caption label + control) and groups stacked top to bottom, filling the width.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils {
/// <summary>
/// Only two values exist in this stub; DevExpress also has OnlyInCustomization and OnlyInRuntime.
/// </summary>
public enum LayoutVisibility { Always, Never }
}

namespace DevExpress.XtraLayout {
public class BaseLayoutItem : ISupportInitialize {
    string text; LayoutVisibility vis;
    internal LayoutControlGroup Parent; internal LayoutControl Owner; internal Control Label;
    /// <summary>
    /// Location serves here only to order items top to bottom (its X is ignored), and Size,
    /// TextSize, TextToControlDistance and TextLocation are never read, so captions take a fixed
    /// column and controls fill the width; DevExpress lays items out in two dimensions from these
    /// values.
    /// </summary>
    public string Name, CustomizationFormText; public Point Location; public Size Size, TextSize;
    public int TextToControlDistance; public Locations TextLocation; public bool TextVisible = true;
    public string Text { get => text; set { text = value; Changed(); } }
    public LayoutVisibility Visibility { get => vis; set { vis = value; Changed(); } }
    internal LayoutControl Layout => Owner ?? Parent?.Layout;
    internal bool IsShown => vis != LayoutVisibility.Never && (Parent == null || Parent.Expanded && Parent.IsShown);
    internal void Changed() => Layout?.PerformLayout();
    public void BeginInit() { } public void EndInit() { }
}

public class LayoutControlItem : BaseLayoutItem { internal int GridHeight; public Control Control; }

public class LayoutGroupItemCollection : Collection<BaseLayoutItem> {
    readonly LayoutControlGroup g;
    internal LayoutGroupItemCollection(LayoutControlGroup group) { g = group; }
    public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
    protected override void InsertItem(int index, BaseLayoutItem item) { base.InsertItem(index, item); item.Parent = g; g.Changed(); }
}

public class LayoutControlGroup : BaseLayoutItem {
    bool expanded = true;
    public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }
    public LayoutGroupItemCollection Items { get; }
    public bool Expanded { get => expanded; set { expanded = value; Changed(); } }
    public bool ExpandButtonVisible, GroupBordersVisible = true;
    public DefaultBoolean EnableIndentsWithoutBorders;
    public LayoutControlItem AddItem(string text, Control control) { var i = new LayoutControlItem { Text = text, Control = control }; Items.Add(i); return i; }
    // By designer Location.Y, then as added.
    internal IEnumerable<BaseLayoutItem> Ordered => Items.OrderBy(i => i.Location.Y);
    internal IEnumerable<LayoutControlItem> All => Ordered.SelectMany(i => (i as LayoutControlGroup)?.All ?? new[] { (LayoutControlItem)i });
}

public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize; }

public class LayoutFocusHelper {
    internal LayoutControl L;
    public void FocusFirst() => L.Root.All.Select(i => i.IsShown ? i.Control : null).Any(c => c != null && (c.SelectNextControl(null, true, true, true, false) || c.CanSelect && c.Focus()));
}

public class LayoutControl : Panel, ISupportInitialize {
    LayoutControlGroup root; bool busy;
    public LayoutControl() { Root = new LayoutControlGroup { GroupBordersVisible = false }; AutoScroll = true; }
    public LayoutControlGroup Root { get => root; set { root = value; value.Owner = this; PerformLayout(); } }
    public readonly OptionsCustomizationForm OptionsCustomizationForm = new OptionsCustomizationForm();
    public LayoutFocusHelper FocusHelper => new LayoutFocusHelper { L = this };
    public LayoutControlItem GetItemByControl(Control control) => root.All.FirstOrDefault(i => i.Control == control);
    /// <summary>
    /// Empty in this stub, so every change made during initialization still runs a layout pass;
    /// DevExpress holds layout updates between BeginInit and EndInit.
    /// </summary>
    public void BeginInit() { } public void EndInit() { }

    protected override void OnLayout(LayoutEventArgs e) {
        base.OnLayout(e);
        if (busy) return;
        busy = true;
        // Twice: Mono re-checks its scroll bars (and so DisplayRectangle) on a new AutoScrollMinSize.
        try { for (int i = 0, y; i < 2; i++) AutoScrollMinSize = new Size(i, Place(root, 4, 4 + (y = AutoScrollPosition.Y), Math.Min(ClientSize.Width, DisplayRectangle.Width) - 8, true, true) - y); }
        finally { busy = false; }
    }

    // Returns the y below the item; a grid as the root's last item takes the height left.
    int Place(BaseLayoutItem item, int x, int y, int w, bool shown, bool last) {
        shown &= item.Visibility != LayoutVisibility.Never;
        if (item is LayoutControlGroup g) {
            if (g.GroupBordersVisible && g.TextVisible) {
                LabelOf(g, (g.ExpandButtonVisible ? g.Expanded ? "[-] " : "[+] " : "") + g.Text, shown, x, y, w);
                if (shown) y += 26;
                x += 8; w -= 16;
            }
            var items = g.Ordered.ToList();
            for (int k = 0; k < items.Count; k++) y = Place(items[k], x, y, w, shown && g.Expanded, last && k == items.Count - 1);
            return y;
        }
        var it = (LayoutControlItem)item;
        var c = it.Control;
        bool text = it.TextVisible && it.Text?.Length > 0;
        if (text || it.Label != null) LabelOf(it, it.Text, shown && text, x, y + 3, 130);
        if (c == null) return y;
        if (c.Parent != this) Controls.Add(c);
        c.Visible = shown;
        if (!shown) return y;
        int left = text ? 135 : 0;
        if (c is XtraGrid.GridControl && it.GridHeight == 0) it.GridHeight = c.Height;
        c.SetBounds(x + left, y, w - left, it.GridHeight == 0 ? c.Height : last ? Math.Max(ClientSize.Height - 4 - y, 100) : it.GridHeight);
        return y + c.Height + 4;
    }

    // A group's caption is a flat button that expands or collapses it when ExpandButtonVisible.
    void LabelOf(BaseLayoutItem item, string text, bool visible, int x, int y, int w) {
        if (item.Label == null) {
            var g = item as LayoutControlGroup;
            Controls.Add(item.Label = g == null ? new Label { AutoEllipsis = true } : (Control)new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, TabStop = false });
            if (g != null) item.Label.Click += (s, e) => { if (g.ExpandButtonVisible) g.Expanded = !g.Expanded; };
        }
        item.Label.Text = text; item.Label.Visible = visible; item.Label.SetBounds(x, y, w, 22);
    }
}
}
