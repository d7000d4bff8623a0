/*
 * Turns one column of a grid view into a check box column and draws a check box in its header. The
 * header box is drawn ticked only when every row is ticked, and a left click on the header sets
 * all rows at once. One instance serves a single view and column, which are stored on setup.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace PelriNo.Base.Win.Controls
{
    /// <summary>
    /// A check box column whose header check box ticks every row, or clears all when all are ticked.
    /// </summary>
    public class CheckColumnProvider
    {
        private GridView _view;
        private GridColumn _column;

        public void SetCheckBoxColumn(GridView view, GridColumn column)
        {
            _view = view;
            _column = column;
            column.OptionsColumn.AllowEdit = true;
            column.ColumnEdit = new RepositoryItemCheckEdit();
            view.CustomDrawColumnHeader += view_CustomDrawColumnHeader;
            view.MouseDown += view_MouseDown;
        }

        /// <summary>
        /// An empty grid does not count as all checked, so its header shows unticked. A null cell
        /// counts as unticked.
        /// </summary>
        private bool AllChecked()
        {
            for (int i = 0; i < _view.RowCount; i++)
                if (!(_view.GetRowCellValue(i, _column) is true)) return false;
            return _view.RowCount > 0;
        }

        private void view_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column != _column) return;
            e.DefaultDraw();
            // A 13-pixel square placed 18 pixels in from the header's right edge and centred
            // vertically: a 25-pixel header puts it 6 pixels down.
            var box = new Rectangle(e.Bounds.Right - 18, e.Bounds.Y + (e.Bounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(e.Graphics, box, AllChecked() ? ButtonState.Checked : ButtonState.Normal);
            // Marks the header as drawn so the grid does not draw it again over the default
            // drawing and the box.
            e.Handled = true;
        }

        private void view_MouseDown(object sender, MouseEventArgs e)
        {
            var hit = _view.CalcHitInfo(e.Location);
            if (e.Button != MouseButtons.Left || !hit.InColumn || hit.Column != _column) return;
            // With two rows ticked out of three this is true, so every row is ticked; with all
            // three ticked it is false, so every row is cleared.
            bool value = !AllChecked();
            for (int i = 0; i < _view.RowCount; i++)
                _view.SetRowCellValue(i, _column, value);
        }
    }
}
