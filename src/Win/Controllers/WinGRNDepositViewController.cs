/*
 * WinForms version of the goods received note deposit controller. After a transfer, it saves any
 * deposit items that came with the document and offers to show them. If there are none, it offers
 * to link the supplier's outstanding deposits. Both paths run the base controller's deposit action
 * only when the user answers Yes.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using PelriNo.Sys.Interfaces;
using System.Windows.Forms;

namespace PelriNo.Purchase.Win.Controllers
{
    public class WinGRNDepositViewController : Purchase.Controllers.GRNDepositViewController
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
        /// Same decision order as the cash purchase version, except that SaveDeposit is called with
        /// the items alone and no currency rate. Deposit items win over outstanding deposits, empty
        /// lists lead to no prompt, and a No answer leaves any saved items in place.
        /// </summary>
        protected override void ShowDepositScreen(PelriNo.BO.AP.APDepositInquiry _DepositInquiry)
        {
            ISysaVelApplication app = (Application as ISysaVelApplication);

            if (_DepositInquiry.GetDepositItems().Count > 0)
            {
                base.SaveDeposit(_DepositInquiry.GetDepositItems());

                // Asked only after SaveDeposit has run, so viewing the deposit shows the items
                // that were just stored.
                if (app.AskConfirmation("Transferred document containing deposit item. Do you want to view the deposit data?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }
            else if (_DepositInquiry.OutstandingItems.Count > 0)
            {
                if (app.AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to link the deposit(s) for this grn?") == ConfirmationResult.Yes)
                    _ActionDeposit.DoExecute();
            }


        }

    }
}
