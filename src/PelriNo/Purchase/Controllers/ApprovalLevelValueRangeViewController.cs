/*
 * For detail views of approval rows, hands the Level editor to a subclass to limit its range once
 * the view's controls exist. A view without that item is left alone.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Controllers
{
    public abstract class ApprovalLevelValueRangeViewController : ViewController<DetailView>
    {
        protected ApprovalLevelValueRangeViewController() { TargetObjectType = typeof(PurchaseRequisitionApprovals); }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (View.FindItem("Level") is PropertyEditor editor)
                SetRange(editor);
        }

        protected abstract void SetRange(PropertyEditor editor);
    }
}
