using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Controllers
{
    // On the detail view of an approval row, lets the platform limit the Level editor's range.
    public abstract class ApprovalLevelValueRangeViewController : ViewController<DetailView>
    {
        protected ApprovalLevelValueRangeViewController() { TargetObjectType = typeof(PurchaseRequisitionApprovals); }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            PropertyEditor editor = View.FindItem(nameof(PurchaseRequisitionApprovals.Level)) as PropertyEditor;
            if (editor != null)
                SetRange(editor);
        }

        protected abstract void SetRange(PropertyEditor editor);
    }
}
