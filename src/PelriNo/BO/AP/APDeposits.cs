using DevExpress.Xpo;
using PelriNo.BO.Purchase;

namespace PelriNo.BO.AP
{
    // The supplier of purchase documents and deposits.
    public class Creditors : SysaVelBaseObject
    {
        public Creditors(Session session) : base(session) { }

        public string CompanyCode { get => Get<string>(); set => Set(value); }
        public string CompanyName { get => Get<string>(); set => Set(value); }
    }

    // A deposit paid to a supplier; LinkedAmount is the part already linked to purchase documents.
    public class APDeposits : SysaVelBaseObject
    {
        public APDeposits(Session session) : base(session) { }

        public string DepositCode { get => Get<string>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public decimal Amount { get => Get<decimal>(); set => Set(value); }
        public decimal LinkedAmount { get => Get<decimal>(); set => Set(value); }
        public decimal OutstandingAmount => Amount - LinkedAmount;
    }

    // A deposit on one purchase document; LocalAmount is Amount in local currency.
    public class APDepositItems : SysaVelBaseObject
    {
        public APDepositItems(Session session) : base(session) { }

        public APDeposits Deposit { get => Get<APDeposits>(); set => Set(value); }
        public decimal Amount { get => Get<decimal>(); set => Set(value); }
        public decimal LocalAmount { get => Get<decimal>(); set => Set(value); }
        [Association("PurchaseOrders-DepositItems")]
        public PurchaseOrders PurchaseOrder { get => Get<PurchaseOrders>(); set => Set(value); }
        [Association("GoodsReceivedNotes-DepositItems")]
        public GoodsReceivedNotes GoodsReceivedNote { get => Get<GoodsReceivedNotes>(); set => Set(value); }
        [Association("CashPurchases-DepositItems")]
        public CashPurchases CashPurchase { get => Get<CashPurchases>(); set => Set(value); }
        [Association("PurchaseInvoices-DepositItems")]
        public PurchaseInvoices PurchaseInvoice { get => Get<PurchaseInvoices>(); set => Set(value); }
    }
}
