/*
 * A selectable price inquiry row holding a packing price and quantity, each shown through a named
 * custom property editor. All three values go through the base store with change notification.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using PelriNo.BO;

namespace PelriNo.Purchase.BO
{
    public class PurchasePriceInquiryItem : SysaVelBaseObject
    {
        public PurchasePriceInquiryItem(Session session) : base(session) { }

        public bool IsSelected { get => Get<bool>(); set => Set(value); }
        [EditorAlias("PackingPurchasePropertyEditor")]
        public decimal PackingPrice { get => Get<decimal>(); set => Set(value); }
        [EditorAlias("PackingQtyPurchasePropertyEditor")]
        public decimal PackingQty { get => Get<decimal>(); set => Set(value); }
    }
}
