/*
 * Decides, after a document is transferred into a purchase invoice, whether to offer the deposit
 * action. Deposit items carried by the transfer are saved first and then offered for viewing;
 * without them, outstanding supplier deposits are offered for matching. In both cases the deposit
 * action runs only after the user answers Yes.
 */
namespace PelriNo.Purchase.Win.Controllers
{
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Win.Editors;
    using PelriNo.Purchase.Controllers;
    using PelriNo.BO.Purchase;
    using PelriNo.Sys.Interfaces;
    using System.ComponentModel;

    public partial class WinPurchaseInvoiceDepositViewController : PurchaseInvoiceDepositViewController
    {
        protected override void ShowDepositScreen(PelriNo.BO.AP.APDepositInquiry _DepositInquiry)
        {
            ISysaVelApplication iApp = Application as ISysaVelApplication;

            // A non-empty list of deposit items from the transfer takes this branch, and the
            // outstanding-deposit check below is skipped.
            if (_DepositInquiry.GetDepositItems().Count > 0)
            {
                // The items are saved at the invoice's currency rate before the question is asked,
                // so they are stored whether the user answers Yes or No.
                SaveDeposit(_DepositInquiry.GetDepositItems(), _Invoice.CurrencyRate);

                if (iApp.AskConfirmation("Transferred document contains deposit item. Do you want to view the deposit data?") == ConfirmationResult.Yes)
                {
                    _ActionDeposit.DoExecute();
                }
            }
            else
            {
                // Outstanding supplier deposits are offered for matching only when the transfer
                // brought in no deposit items and the invoice has no deposit linked yet, so the
                // offer is not repeated.
                if (_DepositInquiry.OutstandingItems.Count > 0 && !_DepositInquiry.InvoiceHasLinkedDeposit)
                {
                    if (iApp.AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to match the deposit(s) for this invoice?") == ConfirmationResult.Yes)
                    {
                        _ActionDeposit.DoExecute();
                    }
                }
            }
        }
    }
}
