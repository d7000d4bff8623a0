/*
 * WinForms version of the cash purchase deposit controller. It overrides only the step that
 * follows a transfer: deposit items that came with the transferred document are saved and offered
 * for viewing, and otherwise the user is offered outstanding supplier deposits to match. Both
 * paths end in the base controller's deposit action when the user answers Yes.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using PelriNo.Sys.Interfaces;

namespace PelriNo.Purchase.Win.Controllers
{
    public class WinCashPurchaseDepositViewController : Purchase.Controllers.CashPurchaseDepositViewController
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer container is disposed only on an explicit dispose and only when it exists;
        /// the base controller is always disposed.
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
        /// Deposit items carried by the transferred document take priority. They are saved first,
        /// using the CurrencyRate of _CP, and then the user is asked whether to view them.
        /// Outstanding supplier deposits are considered only when there are no such items. If both
        /// lists are empty, nothing is shown. Answering No skips only the deposit action, and any
        /// items already saved stay saved.
        /// </summary>
        protected override void ShowDepositScreen(PelriNo.BO.AP.APDepositInquiry _DepositInquiry)
        {
            ISysaVelApplication app = (Application as ISysaVelApplication);

            if (_DepositInquiry.GetDepositItems().Count > 0)
            {
                base.SaveDeposit(_DepositInquiry.GetDepositItems(), _CP.CurrencyRate);

                // The confirmation comes after the save, so the deposit action opens on data that
                // is already stored.
                if (app.AskConfirmation("Transferred document contains deposit item. Do you want to view the deposit data?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }
            else if (_DepositInquiry.OutstandingItems.Count > 0)
            {
                if (app.AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to match the deposit(s) for this cash purchase?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }


        }

    }
}
