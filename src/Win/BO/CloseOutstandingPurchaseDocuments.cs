/*
 * Declares a memberless XAF domain component class, tagged with the PurchaseWin module value.
 */
using DevExpress.ExpressApp.DC;
using PelriNo.Sys;

namespace PelriNo.Purchase.Win.BO
{
    [DomainComponent, SysaVelModule(ModuleValue.PurchaseWin)]

    public class CloseOutstandingPurchaseDocuments
    {
        public CloseOutstandingPurchaseDocuments()
        {
        }
    }
}
