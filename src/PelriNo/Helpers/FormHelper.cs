/*
 * Opens a purchase requisition, order or goods received note by its code in a new window, or tells
 * the user that no such document exists.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using PelriNo.BO.Purchase;
using SYSAVEL.ERP.Win;

namespace PelriNo.Helpers
{
    public static class FormHelper
    {
        public static void OpenInventoryDocument(string docType, string docCode)
        {
            // Any code other than PR, PO or GRN, or an empty document code, returns without a
            // message.
            var type = docType == "PR" ? typeof(PurchaseRequisitions) : docType == "PO" ? typeof(PurchaseOrders) : docType == "GRN" ? typeof(GoodsReceivedNotes) : null;
            if (type == null || string.IsNullOrEmpty(docCode))
                return;
            XafApplication app = SysaVelWinApplication.Instance;
            // A new object space of its own holds the document that is shown.
            IObjectSpace os = app.CreateObjectSpace();
            // PurchaseOrders' code is PurchaseOrderCode, and so on.
            object document = os.GetObjects(type, new BinaryOperator(type.Name.TrimEnd('s') + "Code", docCode)).Cast<object>().FirstOrDefault();
            // When several documents share a code, the first one returned is shown.
            if (document == null)
                SysaVelMessageBox.Show(docType + " " + docCode + " not found!");
            else
                app.ShowViewStrategy.ShowView(new ShowViewParameters(app.CreateDetailView(os, document, true)) { TargetWindow = TargetWindow.NewWindow }, new ShowViewSource(app.MainWindow, null));
        }
    }
}
