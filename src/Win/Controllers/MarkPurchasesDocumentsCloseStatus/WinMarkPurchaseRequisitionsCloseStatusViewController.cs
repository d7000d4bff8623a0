/*
 * For the purchase requisitions list view with this view ID, shows the IsClosed column as a check
 * box through CheckColumnProvider and redraws a row whenever its IsClosed cell changes. The editor
 * is cast directly to GridListEditor, so the view must be shown in a Windows Forms grid.
 */
namespace PelriNo.Purchase.Win.Controllers.MarkPurchasesDocumentsCloseStatus
{
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Win.Editors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Base;
    using PelriNo.Base.Win.Controls;

    public class WinMarkPurchaseRequisitionsCloseStatusViewController : ViewController<ListView>
    {
        public WinMarkPurchaseRequisitionsCloseStatusViewController()
        {
            TargetViewId = "MarkPurchasesDocumentsCloseStatus_PurchaseRequisitions_ListView";
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            GridListEditor listEditor = (GridListEditor)View.Editor;
            GridView view = listEditor.GridView;
            Setup(view);

            //Add a CheckEdit column for IsClosed
            CheckColumnProvider provider = new CheckColumnProvider();
            // The provider turns the existing IsClosed column into a check-box column; the tooltip
            // is set on that same column afterward.
            provider.SetCheckBoxColumn(view, view.Columns["IsClosed"]);
            view.Columns["IsClosed"].ToolTip = "Is Closed";
        }

        private void Setup(GridView view)
        {
            view.CellValueChanged += view_CellValueChanged;
        }

        private void view_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            GridView view = (GridView)sender;
            // Only IsClosed edits trigger a redraw, and the whole row is refreshed rather than the
            // single cell so the row shows the new closed state.
            if (e.Column.FieldName == "IsClosed")
                view.RefreshRow(e.RowHandle);
        }
    }
}
