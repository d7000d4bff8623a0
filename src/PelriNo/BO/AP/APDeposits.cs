/*
 * Supplier deposits and their links to purchase documents. A deposit's outstanding part is its
 * amount less what has been linked. APDepositItems records one linked amount, in document and
 * local currency, against a deposit, and points to the purchase document it belongs to.
 * APDepositInquiry is the screen model that is never stored: it finds a document's supplier,
 * directly or through its source document, and lists that supplier's deposits with something still
 * outstanding, each wrapped in a selectable APDepositInquiryItem.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using PelriNo.BO.Purchase;

namespace PelriNo.BO.AP
{
    public class Creditors : SysaVelBaseObject
    {
        public Creditors(Session session) : base(session) { }

        public string CompanyCode { get => Get<string>(); set => Set(value); }
        public string CompanyName { get => Get<string>(); set => Set(value); }
    }

    public class APDeposits : SysaVelBaseObject
    {
        public APDeposits(Session session) : base(session) { }

        public string DepositCode { get => Get<string>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public decimal Amount { get => Get<decimal>(); set => Set(value); }
        public decimal LinkedAmount { get => Get<decimal>(); set => Set(value); }
        /// <summary>
        /// Computed on each read and never stored: an Amount of 1000 with 400 linked leaves 600.
        /// </summary>
        public decimal OutstandingAmount => Amount - LinkedAmount;
    }

    public class APDepositItems : SysaVelBaseObject
    {
        public APDepositItems(Session session) : base(session) { }

        public APDeposits Deposit { get => Get<APDeposits>(); set => Set(value); }
        public decimal Amount { get => Get<decimal>(); set => Set(value); }
        public decimal LocalAmount { get => Get<decimal>(); set => Set(value); }
        /// <summary>
        /// Each association pairs with the DepositItems collection of the same name on a document
        /// class, so an item added to a document's DepositItems gets that reference set.
        /// </summary>
        [Association("PurchaseRequisitions-DepositItems")]
        public PurchaseRequisitions PurchaseRequisition { get => Get<PurchaseRequisitions>(); set => Set(value); }
        [Association("PurchaseOrders-DepositItems")]
        public PurchaseOrders PurchaseOrder { get => Get<PurchaseOrders>(); set => Set(value); }
        [Association("GoodsReceivedNotes-DepositItems")]
        public GoodsReceivedNotes GoodsReceivedNote { get => Get<GoodsReceivedNotes>(); set => Set(value); }
        [Association("CashPurchases-DepositItems")]
        public CashPurchases CashPurchase { get => Get<CashPurchases>(); set => Set(value); }
        [Association("PurchaseInvoices-DepositItems")]
        public PurchaseInvoices PurchaseInvoice { get => Get<PurchaseInvoices>(); set => Set(value); }
    }

    /// <summary>
    /// Built per document by the deposit controller and shown in its dialog; nothing in it is
    /// saved.
    /// </summary>
    [DomainComponent]
    public class APDepositInquiry
    {
        readonly IObjectSpace _ObjectSpace;
        readonly IPurchaseDocument _Document;
        List<APDepositInquiryItem> _OutstandingItems;

        public APDepositInquiry(IObjectSpace objectSpace, IPurchaseDocument document)
        {
            _ObjectSpace = objectSpace;
            _Document = document;
            // A document without its own supplier takes its source document's supplier; with
            // neither, Supplier stays null and OutstandingItems is empty.
            Supplier = document.Supplier ?? document.Source?.Supplier;
        }

        public Creditors Supplier { get; }
        /// <summary>
        /// Links already on the source document, copied into a new list; a document with no source
        /// gives an empty list.
        /// </summary>
        public List<APDepositItems> GetDepositItems() => _Document.Source?.DepositItems?.ToList() ?? new List<APDepositItems>();
        /// <summary>
        /// Loaded on first read and then cached, so ticks made in the dialog stay on the same row
        /// objects that the accept handler reads. All deposits are fetched and then filtered in
        /// memory by supplier and by an outstanding amount above zero.
        /// </summary>
        public List<APDepositInquiryItem> OutstandingItems => _OutstandingItems ?? (_OutstandingItems = _ObjectSpace.GetObjects<APDeposits>()
            .Where(o => Supplier != null && o.Supplier == Supplier && o.OutstandingAmount > 0).Select(o => new APDepositInquiryItem { Deposit = o }).ToList());
        /// <summary>
        /// False when the collection is null, since the lifted comparison of null with 0 is false.
        /// </summary>
        [Browsable(false)]
        public bool InvoiceHasLinkedDeposit => _Document.DepositItems?.Count > 0;
    }

    /// <summary>
    /// One dialog row: IsSelected is the tick, and the other two values read through to the wrapped
    /// deposit, which must be set before they are read.
    /// </summary>
    [DomainComponent]
    public class APDepositInquiryItem
    {
        public bool IsSelected { get; set; }
        public string DepositCode => Deposit.DepositCode;
        public decimal OutstandingAmount => Deposit.OutstandingAmount;
        [Browsable(false)]
        public APDeposits Deposit { get; set; }
    }
}
