using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using PelriNo.BO.Purchase;
using SYSAVEL.ERP.Win;

namespace PelriNo.Helpers
{
    public static class FormHelper
    {
        // Shows the detail view of the PR, PO or GRN with the code in a new window.
        public static void OpenInventoryDocument(string docType, string docCode)
        {
            if (string.IsNullOrEmpty(docCode)) return;
            XafApplication application = SysaVelWinApplication.Instance;
            IObjectSpace os = application.CreateObjectSpace();
            object document;
            switch (docType)
            {
                case "PR": document = os.FindObject<PurchaseRequisitions>(new BinaryOperator("PurchaseRequisitionCode", docCode)); break;
                case "PO": document = os.FindObject<PurchaseOrders>(new BinaryOperator("PurchaseOrderCode", docCode)); break;
                case "GRN": document = os.FindObject<GoodsReceivedNotes>(new BinaryOperator("GoodsReceivedNoteCode", docCode)); break;
                default: return;
            }
            if (document == null)
            {
                SysaVelMessageBox.Show(docType + " " + docCode + " not found!");
                return;
            }
            ShowViewParameters parameters = new ShowViewParameters { CreatedView = application.CreateDetailView(os, document, true), TargetWindow = TargetWindow.NewWindow };
            application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(application.MainWindow, null));
        }
    }
}
