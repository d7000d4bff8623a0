using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using PelriNo.BO.Purchase;

namespace PelriNo.BO.AP
{
    // The deposits of a purchase document: those carried on its source document, those linked to it,
    // and its supplier's deposits still outstanding (the Deposit dialog ticks these to link them).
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
            Supplier = document.Supplier ?? document.Source?.Supplier;
        }

        public Creditors Supplier { get; }
        public List<APDepositItems> GetDepositItems() => _Document.Source?.DepositItems?.ToList() ?? new List<APDepositItems>();
        public XPCollection<APDepositItems> LinkedItems => _Document.DepositItems;
        public List<APDepositInquiryItem> OutstandingItems => _OutstandingItems ?? (_OutstandingItems = _ObjectSpace.GetObjects<APDeposits>()
            .Where(o => Supplier != null && o.Supplier == Supplier && o.OutstandingAmount > 0).Select(o => new APDepositInquiryItem(o)).ToList());
        [Browsable(false)]
        public bool InvoiceHasLinkedDeposit => _Document.DepositItems?.Count > 0;
    }

    [DomainComponent]
    public class APDepositInquiryItem
    {
        public APDepositInquiryItem(APDeposits deposit) { Deposit = deposit; }

        public bool IsSelected { get; set; }
        public string DepositCode => Deposit.DepositCode;
        public decimal OutstandingAmount => Deposit.OutstandingAmount;
        [Browsable(false)]
        public APDeposits Deposit { get; }
    }
}
