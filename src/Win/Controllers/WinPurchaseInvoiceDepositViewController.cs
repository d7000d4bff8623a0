/*
 * WinForms subclass of the purchase invoice deposit controller. It keeps all the base behaviour
 * and adds only a designer components container and its disposal.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using PelriNo.Sys.Interfaces;


namespace PelriNo.Purchase.Win.Controllers
{
    public partial class WinPurchaseInvoiceDepositViewController : Purchase.Controllers.PurchaseInvoiceDepositViewController
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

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
    }
}
