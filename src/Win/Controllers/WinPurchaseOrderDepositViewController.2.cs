namespace PelriNo.Purchase.Win.Controllers
{
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Win.Editors;
    using PelriNo.Purchase.Controllers;
    using PelriNo.BO.Purchase;
    using PelriNo.Sys.Interfaces;
    using System.ComponentModel;

    public class WinPurchaseOrderDepositViewController : PurchaseOrderDepositViewController
    { 
        /// <summary>
        /// Always asks. The decision that outstanding deposits exist is left to whatever calls this
        /// override.
        /// </summary>
        protected override void ShowDepositScreen()
        {
            if (((ISysaVelApplication)Application).AskConfirmation("There is outstanding deposit(s) for this supplier. Do you want to link the deposit(s) for this purchase order?") == ConfirmationResult.Yes)
            {
                _ActionDeposit.DoExecute();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
