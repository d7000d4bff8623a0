/*
 * Asks the user whether to link the supplier's outstanding deposits to the purchase order, and
 * runs the deposit action on Yes.
 */
namespace PelriNo.Purchase.Win.Controllers
{
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Win.Editors;
    using PelriNo.Purchase.Controllers;
    using PelriNo.BO.Purchase;
    using PelriNo.Sys.Interfaces;
    using System.ComponentModel;

    public partial class WinPurchaseOrderDepositViewController : PurchaseOrderDepositViewController
    { 
        protected override void ShowDepositScreen()
        {
            // A No answer leaves the order without linked deposits and shows nothing further.
            if (((ISysaVelApplication)Application).AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to link the deposit(s) for this purchase order?") == ConfirmationResult.Yes)
            {
                _ActionDeposit.DoExecute();
            }
        }
    }
}
