/*
 * Links supplier deposits to a purchase document on its detail view. While a new document is being
 * edited, a change to its supplier or source opens the subclass's deposit screen, at most once for
 * each source and supplier pair. The Deposit action opens a modal dialog listing the supplier's
 * outstanding deposits; each ticked deposit is linked for its whole outstanding amount and marked
 * as fully used. The links are created in the view's object space and are saved with the document.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid.Views.Grid;
using PelriNo.Base.Win.Controls;
using PelriNo.BO.AP;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Controllers
{
    public abstract class PurchaseDepositViewController<T> : ViewController<DetailView> where T : class, IPurchaseDocument
    {
        protected SimpleAction _ActionDeposit;
        /// <summary>
        /// The source and supplier last acted on; they are cleared on each activation so the first
        /// qualifying change on a fresh view can show the screen.
        /// </summary>
        IPurchaseDocument _Source;
        Creditors _Supplier;

        protected PurchaseDepositViewController()
        {
            TargetObjectType = typeof(T);
            _ActionDeposit = new SimpleAction(this, typeof(T).Name + "Deposit", "Edit") { Caption = "Deposit" };
            _ActionDeposit.Execute += (s, e) => ShowDepositDialog();
        }

        protected T Doc => View?.CurrentObject as T;

        protected override void OnActivated()
        {
            base.OnActivated();
            _Source = null;
            _Supplier = null;
            ObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;
        }

        protected override void OnDeactivated()
        {
            ObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
            base.OnDeactivated();
        }

        void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            T d = Doc;
            // Only changes to the current document while it is still unsaved count; edits to saved
            // documents or to other objects are ignored.
            if (d == null || e.Object != d || !ObjectSpace.IsNewObject(d))
                return;
            var inquiry = new APDepositInquiry(ObjectSpace, d);
            // Once per source and supplier: a transfer brings the supplier with the source.
            if (inquiry.Supplier == null || (d.Source == _Source && inquiry.Supplier == _Supplier))
                return;
            _Source = d.Source;
            _Supplier = inquiry.Supplier;
            // Transferred documents, and every document type other than an order, go to the
            // subclass with the inquiry. An order with no source opens the parameterless screen,
            // and only when its supplier has outstanding deposits.
            if (d.Source != null || !(d is PurchaseOrders))
                ShowDepositScreen(inquiry);
            else if (inquiry.OutstandingItems.Count > 0)
                ShowDepositScreen();
        }

        protected abstract void ShowDepositScreen(APDepositInquiry inquiry);

        // For a purchase order without a source.
        protected virtual void ShowDepositScreen() { }

        protected void SaveDeposit(IEnumerable<APDepositItems> items, decimal? rate = null)
        {
            foreach (APDepositItems o in items)
                Add(o.Deposit, o.Amount, o.Amount * rate ?? o.LocalAmount);
        }

        void Add(APDeposits deposit, decimal amount, decimal localAmount)
        {
            var item = ObjectSpace.CreateObject<APDepositItems>();
            item.Deposit = deposit;
            item.Amount = amount;
            item.LocalAmount = localAmount;
            Doc.DepositItems.Add(item);
        }

        void ShowDepositDialog()
        {
            var inquiry = new APDepositInquiry(ObjectSpace, Doc);
            // Cash purchases and invoices use their own currency rate; any other document uses 1.
            decimal rate = (Doc as CashPurchases)?.CurrencyRate ?? (Doc as PurchaseInvoices)?.CurrencyRate ?? 1;
            var dialog = Application.CreateController<DialogController>();
            dialog.SaveOnAccept = false; // the links are saved with the document
            dialog.Accepting += (s, e) =>
            {
                foreach (APDepositInquiryItem row in inquiry.OutstandingItems.Where(o => o.IsSelected))
                {
                    Add(row.Deposit, row.OutstandingAmount, row.OutstandingAmount * rate);
                    // Setting LinkedAmount to Amount brings the deposit's outstanding amount to
                    // zero, so later inquiries leave it out. An outstanding 500 at rate 4.2 adds
                    // an item of 500 with a local amount of 2100.
                    row.Deposit.LinkedAmount = row.Deposit.Amount;
                }
            };
            // The outstanding deposits are ticked in a check box column.
            dialog.WindowTemplateChanged += (s, e) =>
            {
                // Reaches the grid behind the dialog's OutstandingItems list so its IsSelected
                // column can be set from the header.
                GridView grid = ((ListPropertyEditor)((DetailView)dialog.Window.View).FindItem("OutstandingItems")).ListView.Editor.GridView;
                new CheckColumnProvider().SetCheckBoxColumn(grid, grid.Columns["IsSelected"]);
            };
            // The inquiry shares this view's object space, so items created on accept become part
            // of the document's unsaved changes.
            var svp = new ShowViewParameters(Application.CreateDetailView(ObjectSpace, inquiry, false)) { TargetWindow = TargetWindow.NewModalWindow };
            svp.Controllers.Add(dialog);
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, _ActionDeposit));
        }
    }

    public abstract class GRNDepositViewController : PurchaseDepositViewController<GoodsReceivedNotes> { }

    public abstract class PurchaseOrderDepositViewController : PurchaseDepositViewController<PurchaseOrders> { }

    public abstract class CashPurchaseDepositViewController : PurchaseDepositViewController<CashPurchases>
    {
        /// <summary>
        /// Typed access to the current document for subclasses.
        /// </summary>
        protected CashPurchases _CP => Doc;
    }

    public abstract class PurchaseInvoiceDepositViewController : PurchaseDepositViewController<PurchaseInvoices>
    {
        /// <summary>
        /// Typed access to the current document for subclasses.
        /// </summary>
        protected PurchaseInvoices _Invoice => Doc;
    }
}
