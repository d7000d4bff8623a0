/*
 * The purchase documents, each of which can collect deposit links and names the document it was
 * transferred from. The chain runs requisition, order, goods received note, invoice, and a cash
 * purchase is taken from an order. Walking Source from an invoice reaches the goods received note,
 * then its order, then the requisition, whose source is null. Source is implemented explicitly, so
 * it is reached only through the interface, while each class keeps its own typed property for the
 * same reference.
 */
using System;
using DevExpress.Xpo;
using PelriNo.BO.AP;

namespace PelriNo.BO.Purchase
{
    // Source: the document this one was transferred from.
    public interface IPurchaseDocument
    {
        /// <summary>
        /// May be null; the deposit inquiry then falls back to the source document's supplier.
        /// </summary>
        Creditors Supplier { get; }
        IPurchaseDocument Source { get; }
        /// <summary>
        /// Each implementing class backs this with its own association to APDepositItems.
        /// </summary>
        XPCollection<APDepositItems> DepositItems { get; }
    }

    public class PurchaseOrders : SysaVelBaseObject, IPurchaseDocument
    {
        public PurchaseOrders(Session session) : base(session) { }

        public string PurchaseOrderCode { get => Get<string>(); set => Set(value); }
        public DateTime PurchaseOrderDate { get => Get<DateTime>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public PurchaseRequisitions PurchaseRequisition { get => Get<PurchaseRequisitions>(); set => Set(value); }
        public bool IsClosed { get => Get<bool>(); set => Set(value); }
        [Association("PurchaseOrders-DepositItems")]
        public XPCollection<APDepositItems> DepositItems => Items<APDepositItems>();
        IPurchaseDocument IPurchaseDocument.Source => PurchaseRequisition;
    }

    public class GoodsReceivedNotes : SysaVelBaseObject, IPurchaseDocument
    {
        public GoodsReceivedNotes(Session session) : base(session) { }

        public string GoodsReceivedNoteCode { get => Get<string>(); set => Set(value); }
        public DateTime GoodsReceivedNoteDate { get => Get<DateTime>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public PurchaseOrders PurchaseOrder { get => Get<PurchaseOrders>(); set => Set(value); }
        public bool IsClosed { get => Get<bool>(); set => Set(value); }
        [Association("GoodsReceivedNotes-DepositItems")]
        public XPCollection<APDepositItems> DepositItems => Items<APDepositItems>();
        IPurchaseDocument IPurchaseDocument.Source => PurchaseOrder;
    }

    public class CashPurchases : SysaVelBaseObject, IPurchaseDocument
    {
        public CashPurchases(Session session) : base(session) { }
        /// <summary>
        /// Runs only when a new object is created, not when one is loaded, so a new cash purchase
        /// starts at rate 1. The deposit dialog multiplies linked amounts by this rate to get local
        /// amounts.
        /// </summary>
        public override void AfterConstruction() { base.AfterConstruction(); CurrencyRate = 1; }

        public string CashPurchaseCode { get => Get<string>(); set => Set(value); }
        public DateTime CashPurchaseDate { get => Get<DateTime>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public PurchaseOrders PurchaseOrder { get => Get<PurchaseOrders>(); set => Set(value); }
        public decimal CurrencyRate { get => Get<decimal>(); set => Set(value); }
        [Association("CashPurchases-DepositItems")]
        public XPCollection<APDepositItems> DepositItems => Items<APDepositItems>();
        /// <summary>
        /// A cash purchase's source is its order, the same as for a goods received note.
        /// </summary>
        IPurchaseDocument IPurchaseDocument.Source => PurchaseOrder;
    }

    public class PurchaseInvoices : SysaVelBaseObject, IPurchaseDocument
    {
        public PurchaseInvoices(Session session) : base(session) { }
        /// <summary>
        /// As for cash purchases, a new invoice starts at rate 1, the factor the deposit dialog
        /// uses for local amounts.
        /// </summary>
        public override void AfterConstruction() { base.AfterConstruction(); CurrencyRate = 1; }

        public string PurchaseInvoiceCode { get => Get<string>(); set => Set(value); }
        public DateTime PurchaseInvoiceDate { get => Get<DateTime>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public GoodsReceivedNotes GoodsReceivedNote { get => Get<GoodsReceivedNotes>(); set => Set(value); }
        public decimal CurrencyRate { get => Get<decimal>(); set => Set(value); }
        [Association("PurchaseInvoices-DepositItems")]
        public XPCollection<APDepositItems> DepositItems => Items<APDepositItems>();
        IPurchaseDocument IPurchaseDocument.Source => GoodsReceivedNote;
    }
}
