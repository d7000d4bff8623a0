/*
 * WinForms version of the purchase order deposit controller that handles what follows a transfer.
 * It saves any deposit items carried by the transferred document and offers to show them. If there
 * are none, it offers to link the supplier's outstanding deposits. The base controller's deposit
 * action runs only on a Yes answer.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using PelriNo.Sys.Interfaces;

namespace PelriNo.Purchase.Win.Controllers
{
    public partial class WinPurchaseOrderDepositViewController : Purchase.Controllers.PurchaseOrderDepositViewController
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The container is disposed only on an explicit dispose and only when it exists; the base
        /// controller is always disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Deposit items from the transferred document are saved through the base SaveDeposit, with
        /// no currency rate passed, and then offered for viewing. Outstanding deposits are offered
        /// only when there are no such items. When both counts are zero, the method returns without
        /// any prompt.
        /// </summary>
        protected override void ShowDepositScreen(PelriNo.BO.AP.APDepositInquiry _DepositInquiry)
        {
            ISysaVelApplication app = (Application as ISysaVelApplication);

            if (_DepositInquiry.GetDepositItems().Count > 0)
            {
                base.SaveDeposit(_DepositInquiry.GetDepositItems());

                // The prompt follows the save, so answering No still leaves the transferred
                // deposit items stored.
                if (app.AskConfirmation("Transferred document containing deposit item. Do you want to view the deposit data?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }
            else if (_DepositInquiry.OutstandingItems.Count > 0)
            {
                if (app.AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to link the deposit(s) for this purchase?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }


        }

    }
}
