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
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        internal readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false,
            AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersWidth = 24 };
        BaseView _view;
        object _source;
        public GridControl() { Size = new Size(400, 200); Controls.Add(Grid); }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public BaseView MainView { get => _view ?? (MainView = new GridView()); set { _view = value; value?.Attach(this); } }
        public object DataSource { get => _source; set { _source = value; MainView.Bind(); } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn { public bool AllowEdit = true; }
    public class GridColumn
    {
        string _caption, _toolTip;
        bool _visible = true;
        RepositoryItem _edit;
        internal GridView View;
        internal DataGridViewColumn Col;
        public string FieldName { get; set; }
        public string Caption { get => _caption ?? Regex.Replace(FieldName, "(?<=[a-z])(?=[A-Z])", " "); set { _caption = value; Sync(); } }
        public string ToolTip { get => _toolTip; set { _toolTip = value; Sync(); } }
        public bool Visible { get => _visible; set { _visible = value; Sync(); } }
        public RepositoryItem ColumnEdit { get => _edit; set { _edit = value; View?.BuildColumns(); } }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        internal void Sync() { if (Col != null) { Col.HeaderText = Caption; Col.ToolTipText = ToolTip; Col.Visible = Visible; } }
    }
    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView _view;
        internal GridColumnCollection(GridView view) { _view = view; }
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
        public GridColumn AddVisible(string fieldName) => Add(fieldName, true);
        public GridColumn AddField(string fieldName) => Add(fieldName, false);
        GridColumn Add(string name, bool visible) { var c = new GridColumn { FieldName = name, Visible = visible }; Add(c); return c; }
        protected override void InsertItem(int index, GridColumn c) { base.InsertItem(index, c); c.View = _view; _view.BuildColumns(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl _grid;
        public string Name { get; set; }
        public GridControl GridControl { get => _grid; set => value.MainView = this; }
        internal void Attach(GridControl grid) { if (_grid == grid) return; _grid = grid; OnAttach(grid.Grid); Bind(); }
        internal abstract void OnAttach(DataGridView grid);
        internal abstract void Bind();
        public void BeginInit() { }
        public void EndInit() { }
    }
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int row, GridColumn column, object value) { RowHandle = row; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo { public int RowHandle; public GridColumn Column; public bool InRow, InColumn; }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior { public bool Editable = true, AllowIncrementalSearch; }
    public class GridOptionsView { public bool ShowGroupPanel = true; }
    public class OptionsColumnLayout { public bool StoreAllOptions; }
    public class OptionsLayoutGrid { public readonly OptionsColumnLayout Columns = new OptionsColumnLayout(); public string LayoutVersion; }
    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        readonly DataGridViewCellPaintingEventArgs _e;
        internal ColumnHeaderCustomDrawEventArgs(DataGridViewCellPaintingEventArgs e, GridColumn column) { _e = e; Column = column; }
        public Graphics Graphics => _e.Graphics;
        public Rectangle Bounds => _e.CellBounds;
        public GridColumn Column { get; }
        public bool Handled { get; set; }
        public void DefaultDraw() => _e.Paint(_e.ClipBounds, DataGridViewPaintParts.All);
    }

    public class GridView : BaseView
    {
        IList _rows = new object[0];
        int _focused = -1;
        bool _busy;
        public GridView() { Columns = new GridColumnCollection(this); }
        public GridColumnCollection Columns { get; }
        public readonly GridOptionsBehavior OptionsBehavior = new GridOptionsBehavior();
        public readonly GridOptionsView OptionsView = new GridOptionsView();
        public readonly OptionsLayoutGrid OptionsLayout = new OptionsLayoutGrid();
        public int BestFitMaxRowCount = -1;
        public event EventHandler<FocusedRowChangedEventArgs> FocusedRowChanged;
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;
        public event EventHandler<ColumnHeaderCustomDrawEventArgs> CustomDrawColumnHeader;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        DataGridView G => GridControl?.Grid;
        bool Shown(int row) => row >= 0 && row < (G?.Rows.Count ?? 0);
        public int RowCount => _rows.Count;
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : null;
        public object GetFocusedRow() => GetRow(_focused);
        public int FocusedRowHandle
        {
            get => _focused;
            set
            {
                var cell = Shown(value) ? G.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible) : null;
                if (cell != null && G.CurrentCell?.RowIndex != value) G.CurrentCell = cell;
                if (value == _focused) return;
                int prev = _focused;
                _focused = value;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, value));
            }
        }
        static PropertyDescriptor Prop(object row, string field) => row == null ? null : TypeDescriptor.GetProperties(row)[field];
        public object GetRowCellValue(int rowHandle, string fieldName) { object r = GetRow(rowHandle); return Prop(r, fieldName)?.GetValue(r); }
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column.FieldName);
        public string GetRowCellDisplayText(int rowHandle, string fieldName)
        {
            object v = GetRowCellValue(rowHandle, fieldName);
            return Columns[fieldName]?.ColumnEdit?.GetDisplayText(v) ?? Convert.ToString(v);
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object r = GetRow(rowHandle);
            if (r == null) return;
            Prop(r, column.FieldName)?.SetValue(r, value);
            (r as DataRowView)?.EndEdit();
            RefreshRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }
        public void RefreshRow(int rowHandle) { if (Shown(rowHandle)) G.InvalidateRow(rowHandle); }
        public void RefreshData() => Bind();
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var h = G.HitTest(pt.X - G.Left, pt.Y - G.Top);
            return new GridHitInfo { RowHandle = h.RowIndex >= 0 ? h.RowIndex : GridControl.InvalidRowHandle, Column = Col(h.ColumnIndex),
                InRow = h.RowIndex >= 0, InColumn = h.Type == DataGridViewHitTestType.ColumnHeader };
        }
        // Fits each column to its caption (with room for a header check box) and the texts of up to BestFitMaxRowCount rows.
        public void BestFitColumns()
        {
            int n = BestFitMaxRowCount < 0 ? RowCount : Math.Min(RowCount, BestFitMaxRowCount);
            foreach (GridColumn c in Columns.Where(c => c.Col != null))
                c.Col.Width = Math.Min(400, Enumerable.Range(0, n).Select(i => Measure(GetRowCellDisplayText(i, c.FieldName)) + 10).Concat(new[] { Measure(c.Caption) + 28 }).Max());
        }
        int Measure(string text) => TextRenderer.MeasureText(text, G.Font).Width;
        GridColumn Col(int index) => index >= 0 && index < G.Columns.Count ? (GridColumn)G.Columns[index].Tag : null;
        void CellClick(int row, GridColumn c)
        {
            if (row < 0 || c == null) return;
            if (c.Col is DataGridViewCheckBoxColumn && c.OptionsColumn.AllowEdit && (OptionsBehavior.Editable || c.ColumnEdit is RepositoryItemCheckEdit))
                SetRowCellValue(row, c, !(GetRowCellValue(row, c) is true));
            if (c.ColumnEdit is RepositoryItemButtonEdit b) { FocusedRowHandle = row; b.RaiseButtonClick(this, b.Buttons[0]); }
        }
        internal override void OnAttach(DataGridView g)
        {
            g.CurrentCellChanged += (s, e) => { if (!_busy && (g.CurrentCell != null || RowCount == 0)) FocusedRowHandle = g.CurrentCell?.RowIndex ?? -1; };
            g.CellBeginEdit += (s, e) => e.Cancel = !OptionsBehavior.Editable || !Col(e.ColumnIndex).OptionsColumn.AllowEdit;
            g.CellEndEdit += (s, e) => CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, Col(e.ColumnIndex), GetRowCellValue(e.RowIndex, Col(e.ColumnIndex))));
            g.CellClick += (s, e) => CellClick(e.RowIndex, Col(e.ColumnIndex));
            g.CellFormatting += (s, e) =>
            {
                RepositoryItem edit = Col(e.ColumnIndex)?.ColumnEdit;
                if (e.RowIndex < 0 || edit == null || edit is RepositoryItemCheckEdit) return;
                string text = edit.GetDisplayText(e.Value);
                e.Value = text == "" && edit is RepositoryItemButtonEdit ? "..." : text;
                e.FormattingApplied = true;
            };
            g.CellPainting += (s, e) =>
            {
                if (e.RowIndex != -1 || e.ColumnIndex < 0 || CustomDrawColumnHeader == null) return;
                var a = new ColumnHeaderCustomDrawEventArgs(e, Col(e.ColumnIndex));
                CustomDrawColumnHeader(this, a);
                e.Handled = a.Handled;
            };
            g.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
            g.MouseDown += (s, e) => MouseDown?.Invoke(this, new MouseEventArgs(e.Button, e.Clicks, e.X + g.Left, e.Y + g.Top, e.Delta));
        }
        // Rows come from the DataSource; with no columns yet, one is added per property (of a DataTable: per column not Hidden).
        internal override void Bind()
        {
            object ds = GridControl?.DataSource;
            _rows = (ds as IListSource)?.GetList() ?? ds as IList ?? new object[0];
            if (Columns.Count == 0 && ds != null)
            {
                _busy = true;
                var names = (_rows as DataView)?.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnMapping != MappingType.Hidden).Select(c => c.ColumnName)
                    ?? ListBindingHelper.GetListItemProperties(_rows).Cast<PropertyDescriptor>().Select(p => p.Name);
                foreach (string name in names) Columns.AddVisible(name);
                _busy = false;
            }
            BuildColumns();
        }
        internal void BuildColumns()
        {
            DataGridView g = G;
            if (g == null || _busy) return;
            _busy = true;
            try
            {
                g.DataSource = null;
                g.Columns.Clear();
                var props = ListBindingHelper.GetListItemProperties(_rows);
                foreach (GridColumn c in Columns)
                {
                    RepositoryItem edit = c.ColumnEdit;
                    DataGridViewColumn col = edit is RepositoryItemCheckEdit || edit == null && props.Find(c.FieldName, false)?.PropertyType == typeof(bool)
                        ? new DataGridViewCheckBoxColumn { ReadOnly = true }
                        : edit is RepositoryItemButtonEdit ? new DataGridViewButtonColumn() : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    col.DataPropertyName = col.Name = c.FieldName;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.Tag = c;
                    c.Col = col;
                    c.Sync();
                    g.Columns.Add(col);
                }
                g.DataSource = GridControl.DataSource == null ? null : _rows;
            }
            finally { _busy = false; }
            FocusedRowHandle = _focused >= 0 && _focused < RowCount ? _focused : RowCount > 0 ? 0 : -1;
        }
    }
}
