using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace PelriNo.Base.Win.Controls
{
    /// <summary>
    /// The ERP's grid view. The layout settings are only kept: nothing here saves or restores a layout.
    /// </summary>
    public class SysaVelGridView : GridView
    {
        public bool AllowEditColumnCaption { get; set; }

        public bool AutoSaveAndRestoreLayout { get; set; }

        public string LayoutName { get; set; }

        /// <summary>
        /// The header check box of CheckColumnProvider; a null checkEdit gives the column a new one, and
        /// allowCellCheck keeps its cells tickable though the view is not editable.
        /// </summary>
        public void SetCheckBoxHeader(GridColumn column, RepositoryItemCheckEdit checkEdit, bool allowCellCheck)
        {
            new CheckColumnProvider().SetCheckBoxColumn(this, column, checkEdit, allowCellCheck);
        }
    }
}
