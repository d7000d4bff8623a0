/*
 * Non-persistent domain component listing every purchase requisition, purchase order and goods
 * received note in the object space assigned to it. The lists are fetched again on each property
 * read and are null until ObjectSpace is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Win.BO
{
    [DomainComponent]
    public class MarkPurchasesDocumentsCloseStatus : IObjectSpaceLink
    {
        [Browsable(false)]
        public IObjectSpace ObjectSpace { get; set; }
        /// <summary>
        /// Each read queries the object space again, so callers should keep the list rather than
        /// reread it.
        /// </summary>
        public IList<PurchaseRequisitions> PurchaseRequisitions => ObjectSpace?.GetObjects<PurchaseRequisitions>();
        public IList<PurchaseOrders> PurchaseOrders => ObjectSpace?.GetObjects<PurchaseOrders>();
        public IList<GoodsReceivedNotes> GoodsReceivedNotes => ObjectSpace?.GetObjects<GoodsReceivedNotes>();
    }
}
