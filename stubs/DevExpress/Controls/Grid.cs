// Stand-in for DevExpress XtraGrid: the view's columns and rows shown through a WinForms DataGridView; row handle = row index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid {
public class GridControl : UserControl, ISupportInitialize {
    internal readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false,
        AllowUserToDeleteRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersWidth = 24 };
    BaseView view; object src;
    public GridControl() { Size = new Size(400, 200); Controls.Add(Grid); }
    public readonly List<BaseView> ViewCollection = new List<BaseView>();
    public BaseView MainView { get => view ?? (MainView = new GridView()); set { view = value; value?.Attach(this); } }
    public object DataSource { get => src; set { src = value; MainView.Bind(); } }
    public void BeginInit() { } public void EndInit() { }
}
}

namespace DevExpress.XtraGrid.Columns {
public class OptionsColumn { public bool AllowEdit = true; }
public class GridColumn {
    string tip; bool vis = true; RepositoryItem edit;
    internal GridView View; internal DataGridViewColumn Col;
    public string FieldName;
    public readonly OptionsColumn OptionsColumn = new OptionsColumn();
    public string ToolTip { get => tip; set { tip = value; Sync(); } }
    public bool Visible { get => vis; set { vis = value; Sync(); } }
    public RepositoryItem ColumnEdit { get => edit; set { edit = value; View?.BuildColumns(); } }
    /// <summary>
    /// Header text always comes from FieldName split at camel case; this stub has no Caption
    /// property, unlike XtraGrid's GridColumn.
    /// </summary>
    internal void Sync() { if (Col != null) { Col.HeaderText = Regex.Replace(FieldName, "(?<=[a-z])(?=[A-Z])", " "); Col.ToolTipText = tip; Col.Visible = vis; } }
}
public class GridColumnCollection : Collection<GridColumn> {
    readonly GridView v;
    internal GridColumnCollection(GridView view) { v = view; }
    public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    public GridColumn AddVisible(string fieldName) { var c = new GridColumn { FieldName = fieldName, Visible = true, View = v }; Add(c); v.BuildColumns(); return c; }
}
}

namespace DevExpress.XtraGrid.Views.Base {
public abstract class BaseView : ISupportInitialize {
    internal GridControl C;
    public string Name;
    public GridControl GridControl { get => C; set => value.MainView = this; }
    internal abstract void Attach(GridControl grid);
    internal abstract void Bind();
    public void BeginInit() { } public void EndInit() { }
}
public class FocusedRowChangedEventArgs : EventArgs {
    public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
    public int PrevFocusedRowHandle { get; } public int FocusedRowHandle { get; }
}
public class CellValueChangedEventArgs : EventArgs {
    public CellValueChangedEventArgs(int row, GridColumn column, object value) { RowHandle = row; Column = column; Value = value; }
    public int RowHandle { get; } public GridColumn Column { get; } public object Value { get; }
}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
public class GridHitInfo { public int RowHandle; public GridColumn Column; public bool InColumn; }
}

namespace DevExpress.XtraGrid.Views.Grid {
/// <summary>
/// AllowIncrementalSearch is only stored, so typing never searches, unlike XtraGrid, where the flag
/// turns incremental search on.
/// </summary>
public class GridOptionsBehavior { public bool Editable = true, AllowIncrementalSearch; }
/// <summary>
/// ShowGroupPanel is only stored, so no group panel is ever shown, unlike XtraGrid, which shows one
/// while the flag is true.
/// </summary>
public class GridOptionsView { public bool ShowGroupPanel = true; }
public class OptionsColumnLayout { public bool StoreAllOptions; }
public class OptionsLayoutGrid { public readonly OptionsColumnLayout Columns = new OptionsColumnLayout(); public string LayoutVersion; }
public class ColumnHeaderCustomDrawEventArgs : EventArgs {
    readonly DataGridViewCellPaintingEventArgs e;
    internal ColumnHeaderCustomDrawEventArgs(DataGridViewCellPaintingEventArgs args, GridColumn column) { e = args; Column = column; }
    public Graphics Graphics => e.Graphics; public Rectangle Bounds => e.CellBounds;
    public GridColumn Column { get; } public bool Handled { get; set; }
    public void DefaultDraw() => e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
}

public class GridView : BaseView {
    IList rows = new object[0]; int focused = -1; bool busy;
    public GridView() { Columns = new GridColumnCollection(this); }
    public GridColumnCollection Columns { get; }
    public readonly GridOptionsBehavior OptionsBehavior = new GridOptionsBehavior();
    public readonly GridOptionsView OptionsView = new GridOptionsView();
    public readonly OptionsLayoutGrid OptionsLayout = new OptionsLayoutGrid();
    public int BestFitMaxRowCount = -1;
    public event EventHandler<FocusedRowChangedEventArgs> FocusedRowChanged;
    public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
    public event EventHandler<ColumnHeaderCustomDrawEventArgs> CustomDrawColumnHeader;
    public event EventHandler DoubleClick; public event MouseEventHandler MouseDown;
    DataGridView G => C?.Grid;
    public int RowCount => rows.Count;
    public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
    public object GetFocusedRow() => GetRow(focused);
    public int FocusedRowHandle {
        get => focused;
        set {
            var cell = value >= 0 && value < (G?.Rows.Count ?? 0) ? G.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible) : null;
            if (cell != null && G.CurrentCell?.RowIndex != value) G.CurrentCell = cell;
            if (value == focused) return;
            var a = new FocusedRowChangedEventArgs(focused, focused = value);
            FocusedRowChanged?.Invoke(this, a);
        }
    }
    static PropertyDescriptor Prop(object row, string field) => row == null ? null : TypeDescriptor.GetProperties(row)[field];
    public object GetRowCellValue(int rowHandle, string fieldName) { var r = GetRow(rowHandle); return Prop(r, fieldName)?.GetValue(r); }
    public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column.FieldName);
    /// <summary>
    /// Only the column's ColumnEdit formats the text; this stub's GridColumn has no DisplayFormat,
    /// unlike XtraGrid's.
    /// </summary>
    public string GetRowCellDisplayText(int rowHandle, string fieldName) => (Columns[fieldName]?.ColumnEdit ?? new RepositoryItem()).GetDisplayText(GetRowCellValue(rowHandle, fieldName));
    public void SetRowCellValue(int rowHandle, GridColumn column, object value) {
        var r = GetRow(rowHandle);
        if (r == null) return;
        Prop(r, column.FieldName)?.SetValue(r, value);
        (r as DataRowView)?.EndEdit();
        RefreshRow(rowHandle);
        Changed(rowHandle, column, value);
    }
    void Changed(int row, GridColumn c, object value) => CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, c, value));
    // Repaints all, a header check box too.
    public void RefreshRow(int rowHandle) => G?.Invalidate();
    public void RefreshData() => Bind();
    public GridHitInfo CalcHitInfo(Point pt) {
        var h = G.HitTest(pt.X, pt.Y);
        return new GridHitInfo { RowHandle = h.RowIndex >= 0 ? h.RowIndex : int.MinValue, Column = Col(h.ColumnIndex), InColumn = h.Type == DataGridViewHitTestType.ColumnHeader };
    }
    // BestFitMaxRowCount is only kept; a check column gets room for a header check box.
    public void BestFitColumns() {
        G?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        foreach (var c in Columns) if (c.Col is DataGridViewCheckBoxColumn) c.Col.Width += 18;
    }
    GridColumn Col(int i) => i < 0 ? null : (GridColumn)G.Columns[i].Tag;
    // Check cells tick though the view is not editable; a button focuses its row, then raises ButtonClick.
    void CellClick(int row, GridColumn c) {
        if (row < 0 || c == null) return;
        if (c.Col is DataGridViewCheckBoxColumn && c.OptionsColumn.AllowEdit && (OptionsBehavior.Editable || c.ColumnEdit is RepositoryItemCheckEdit))
            SetRowCellValue(row, c, !(GetRowCellValue(row, c) is true));
        if (c.ColumnEdit is RepositoryItemButtonEdit b) { FocusedRowHandle = row; b.RaiseButtonClick(this, b.Buttons[0]); }
    }
    internal override void Attach(GridControl grid) {
        if (C == grid) return;
        var g = (C = grid).Grid;
        g.CurrentCellChanged += (s, e) => { if (!busy && (g.CurrentCell != null || RowCount == 0)) FocusedRowHandle = g.CurrentCell?.RowIndex ?? -1; };
        g.CellBeginEdit += (s, e) => e.Cancel = !OptionsBehavior.Editable || !Col(e.ColumnIndex).OptionsColumn.AllowEdit;
        g.CellEndEdit += (s, e) => Changed(e.RowIndex, Col(e.ColumnIndex), GetRowCellValue(e.RowIndex, Col(e.ColumnIndex)));
        g.CellClick += (s, e) => CellClick(e.RowIndex, Col(e.ColumnIndex));
        g.CellFormatting += (s, e) => {
            var edit = Col(e.ColumnIndex)?.ColumnEdit;
            if (e.Value is PersistentBase r) { e.Value = XType.Text(r); e.FormattingApplied = true; }
            if (e.RowIndex < 0 || edit == null || edit is RepositoryItemCheckEdit) return;
            var text = edit.GetDisplayText(e.Value);
            e.Value = text == "" && edit is RepositoryItemButtonEdit ? "..." : text;
            e.FormattingApplied = true;
        };
        g.CellPainting += (s, e) => {
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || CustomDrawColumnHeader == null) return;
            var a = new ColumnHeaderCustomDrawEventArgs(e, Col(e.ColumnIndex));
            CustomDrawColumnHeader(this, a);
            e.Handled = a.Handled;
        };
        g.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
        g.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
        Bind();
    }
    // With no columns yet, one per row property (of a DataTable: per column not Hidden).
    internal override void Bind() {
        var ds = C?.DataSource;
        rows = (ds as IListSource)?.GetList() ?? ds as IList ?? new object[0];
        if (Columns.Count == 0) foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(rows))
            if ((rows as DataView)?.Table.Columns[p.Name].ColumnMapping != MappingType.Hidden) Columns.Add(new GridColumn { FieldName = p.Name, View = this });
        BuildColumns();
    }
    internal void BuildColumns() {
        var g = G;
        if (g == null || busy) return;
        busy = true;
        try {
            g.DataSource = null; g.Columns.Clear();
            var props = ListBindingHelper.GetListItemProperties(rows);
            foreach (var c in Columns) {
                var edit = c.ColumnEdit;
                var col = edit is RepositoryItemCheckEdit || edit == null && props.Find(c.FieldName, false)?.PropertyType == typeof(bool) ? new DataGridViewCheckBoxColumn { ReadOnly = true }
                    : edit is RepositoryItemButtonEdit ? new DataGridViewButtonColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                // Header clicks never sort here, unlike XtraGrid, whose columns sort on a header
                // click by default.
                col.DataPropertyName = col.Name = c.FieldName; col.SortMode = DataGridViewColumnSortMode.NotSortable; col.Tag = c;
                g.Columns.Add(c.Col = col);
                c.Sync();
            }
            g.DataSource = C.DataSource == null ? null : rows;
        }
        finally { busy = false; }
        // With no rows the focused handle is -1 here, whereas XtraGrid reports
        // GridControl.InvalidRowHandle.
        FocusedRowHandle = focused >= 0 && focused < RowCount ? focused : RowCount > 0 ? 0 : -1;
    }
}
}
