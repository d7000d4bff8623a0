using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace PelriNo.Base.Win.Controls
{
    /// <summary>
    /// The ERP's grid view; its layout settings are only kept.
    /// </summary>
    public class SysaVelGridView : GridView
    {
        public bool AllowEditColumnCaption { get; set; }
        public bool AutoSaveAndRestoreLayout { get; set; }
        public string LayoutName { get; set; }

        /// <summary>
        /// CheckColumnProvider's header check box; the column's cells stay tickable in a view not editable.
        /// </summary>
        public void SetCheckBoxHeader(GridColumn column, RepositoryItemCheckEdit checkEdit, bool allowCellCheck)
        {
            new CheckColumnProvider().SetCheckBoxColumn(this, column);
        }
    }
}
