using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using PelriNo.BO.AP;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Controllers
{
    // Deposits on a purchase document's detail view: the Deposit action's dialog lists the supplier's
    // outstanding deposits (OK links the ticked ones); a new document that gets its source or supplier
    // goes to ShowDepositScreen with its APDepositInquiry.
    public abstract class PurchaseDepositViewController : ViewController<DetailView>
    {
        protected SimpleAction _ActionDeposit;
        IPurchaseDocument _Source;
        Creditors _Supplier;

        protected PurchaseDepositViewController(Type documentType)
        {
            TargetObjectType = documentType;
            _ActionDeposit = new SimpleAction(this, documentType.Name + "Deposit", "Edit") { Caption = "Deposit" };
            _ActionDeposit.Execute += (s, e) => ShowDepositDialog();
        }

        protected IPurchaseDocument Document => View?.CurrentObject as IPurchaseDocument;
        // Converts the document's amounts to local currency.
        protected virtual decimal CurrencyRate => 1;

        protected override void OnActivated()
        {
            base.OnActivated();
            _Source = null; _Supplier = null;
            ObjectSpace.ObjectChanged += ObjectSpace_ObjectChanged;
        }

        protected override void OnDeactivated()
        {
            ObjectSpace.ObjectChanged -= ObjectSpace_ObjectChanged;
            base.OnDeactivated();
        }

        void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            IPurchaseDocument document = Document;
            if (document == null || e.Object != document || !ObjectSpace.IsNewObject(document))
                return;
            APDepositInquiry inquiry = new APDepositInquiry(ObjectSpace, document);
            // Once per source and supplier: a transfer brings the supplier with the source.
            if (inquiry.Supplier == null || (document.Source == _Source && inquiry.Supplier == _Supplier))
                return;
            _Source = document.Source;
            _Supplier = inquiry.Supplier;
            OnSourceOrSupplierChanged(inquiry);
        }

        protected virtual void OnSourceOrSupplierChanged(APDepositInquiry inquiry) => ShowDepositScreen(inquiry);

        protected abstract void ShowDepositScreen(APDepositInquiry inquiry);

        // Copies the deposit items carried on the source document to this one (local amount = amount x rate when given).
        protected void SaveDeposit(IEnumerable<APDepositItems> items) { foreach (APDepositItems o in items) AddDeposit(o.Deposit, o.Amount, o.LocalAmount); }

        protected void SaveDeposit(IEnumerable<APDepositItems> items, decimal rate) { foreach (APDepositItems o in items) AddDeposit(o.Deposit, o.Amount, o.Amount * rate); }

        void AddDeposit(APDeposits deposit, decimal amount, decimal localAmount)
        {
            APDepositItems item = ObjectSpace.CreateObject<APDepositItems>();
            item.Deposit = deposit;
            item.Amount = amount;
            item.LocalAmount = localAmount;
            Document.DepositItems.Add(item);
        }

        void ShowDepositDialog()
        {
            if (Document == null)
                return;
            APDepositInquiry inquiry = new APDepositInquiry(ObjectSpace, Document);
            DialogController dialog = Application.CreateController<DialogController>();
            dialog.SaveOnAccept = false; // the links are saved with the document
            dialog.Accepting += (s, e) =>
            {
                foreach (APDepositInquiryItem row in inquiry.OutstandingItems.Where(o => o.IsSelected))
                {
                    AddDeposit(row.Deposit, row.OutstandingAmount, row.OutstandingAmount * CurrencyRate);
                    row.Deposit.LinkedAmount = row.Deposit.Amount;
                }
            };
            ShowViewParameters svp = new ShowViewParameters { CreatedView = Application.CreateDetailView(ObjectSpace, inquiry, false), TargetWindow = TargetWindow.NewModalWindow };
            svp.Controllers.Add(dialog);
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, _ActionDeposit));
        }
    }

    public abstract class GRNDepositViewController : PurchaseDepositViewController
    {
        protected GRNDepositViewController() : base(typeof(GoodsReceivedNotes)) { }
    }

    public abstract class CashPurchaseDepositViewController : PurchaseDepositViewController
    {
        protected CashPurchaseDepositViewController() : base(typeof(CashPurchases)) { }
        protected CashPurchases _CP => (CashPurchases)Document;
        protected override decimal CurrencyRate => _CP.CurrencyRate;
    }

    public abstract class PurchaseInvoiceDepositViewController : PurchaseDepositViewController
    {
        protected PurchaseInvoiceDepositViewController() : base(typeof(PurchaseInvoices)) { }
        protected PurchaseInvoices _Invoice => (PurchaseInvoices)Document;
        protected override decimal CurrencyRate => _Invoice.CurrencyRate;
    }

    public abstract class PurchaseOrderDepositViewController : PurchaseDepositViewController
    {
        protected PurchaseOrderDepositViewController() : base(typeof(PurchaseOrders)) { }

        // A purchase order with no source offers the outstanding deposits of the supplier picked.
        protected override void OnSourceOrSupplierChanged(APDepositInquiry inquiry)
        {
            if (Document.Source != null)
                ShowDepositScreen(inquiry);
            else if (inquiry.OutstandingItems.Count > 0)
                ShowDepositScreen();
        }

        protected virtual void ShowDepositScreen() { }
    }
}
