using System.ComponentModel;
using DevExpress.ExpressApp;
using PelriNo.Sys.Interfaces;


namespace PelriNo.Purchase.Win.Controllers
{
    public class WinPurchaseInvoiceDepositViewController : Purchase.Controllers.PurchaseInvoiceDepositViewController
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// As in the other deposit controllers, but outstanding deposits are offered only while the
        /// invoice has no deposit linked yet, so the offer is not repeated.
        /// </summary>
        protected override void ShowDepositScreen(PelriNo.BO.AP.APDepositInquiry _DepositInquiry)
        {
            ISysaVelApplication app = (Application as ISysaVelApplication);

            if (_DepositInquiry.GetDepositItems().Count > 0)
            {
                // Saved before the prompt, so a "No" answer still keeps the deposits.
                base.SaveDeposit(_DepositInquiry.GetDepositItems());

                if (app.AskConfirmation("Transferred document containing deposit item. Do you want to view the deposit data?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }
            else if (_DepositInquiry.OutstandingItems.Count > 0 && !_DepositInquiry.InvoiceHasLinkedDeposit)
            {
                if (app.AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to link the deposit(s) for this purchase invoice?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }

        }
    }
}
