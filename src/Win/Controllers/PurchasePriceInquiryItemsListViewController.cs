/*
 * Keeps the IsSelected flag on purchase price inquiry items in step with the grid's focused row.
 * Once the list view's controls exist, a FocusedRowChanged handler clears the flag on the row
 * losing focus and sets it on the row gaining focus.
 */
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

namespace PelriNo.Purchase.Win.Controllers
{
    public class PurchasePriceInquiryItemsListViewController : ViewController<ListView> 
    {

        public PurchasePriceInquiryItemsListViewController()
            : base()
        {

            // Target required Views (view's type) for the Controller.
            TargetObjectType = typeof(PelriNo.Purchase.BO.PurchasePriceInquiryItem);

        }

        protected override void OnActivated()
        {
            base.OnActivated();

        }


        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            // Casts the list editor to GridListEditor, so this controller expects the list view to
            // be shown in a grid. The grid view only exists after the controls are created, which
            // is why the handler is attached here rather than in OnActivated.
            GridListEditor listEditor = (GridListEditor)View.Editor;
            GridView view = listEditor.GridView;

            view.FocusedRowChanged += view_FocusedRowChanged;
        }


        void view_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            GridView view = (GridView)sender;
            // GetRow returns null for a handle that has no data row, for example the previous
            // handle when focus first lands on a row. For that reason each side is checked for
            // null before its flag is set.
            PelriNo.Purchase.BO.PurchasePriceInquiryItem pPrev = (PelriNo.Purchase.BO.PurchasePriceInquiryItem)view.GetRow(e.PrevFocusedRowHandle);
            PelriNo.Purchase.BO.PurchasePriceInquiryItem pCurrent = (PelriNo.Purchase.BO.PurchasePriceInquiryItem)view.GetRow(e.FocusedRowHandle);

            if (pPrev != null)
                pPrev.IsSelected = false;

            if (pCurrent != null)
                pCurrent.IsSelected = true;

        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

    }
}
