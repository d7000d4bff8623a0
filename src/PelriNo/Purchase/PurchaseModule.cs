/*
 * Registers the purchasing business classes with the framework and adds a navigation entry.
 * GetDeclaredExportedTypes lists the classes this module contributes. Setup runs the base setup
 * first, then adds the navigation item.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using PelriNo.BO.AP;
using PelriNo.BO.Purchase;
using PelriNo.Purchase.BO;
using PelriNo.Purchase.Win.BO;

namespace PelriNo.Purchase
{
    public sealed class PurchaseModule : ModuleBase
    {
        protected override IEnumerable<Type> GetDeclaredExportedTypes() => new[]
        {
            typeof(PurchaseRequisitions), typeof(PurchaseRequisitionApprovals), typeof(PurchaseOrders), typeof(GoodsReceivedNotes),
            typeof(CashPurchases), typeof(PurchaseInvoices), typeof(LandingCostSettings), typeof(Creditors), typeof(APDeposits),
            typeof(APDepositItems), typeof(PurchasePriceInquiryItem), typeof(ProportionalOfLandingCost), typeof(PRApprovalRejectReason),
            typeof(MarkPurchasesDocumentsCloseStatus)
        };

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            // The id has the form <class>_DetailView, naming the detail view of
            // MarkPurchasesDocumentsCloseStatus.
            application.NavigationItems.Add("MarkPurchasesDocumentsCloseStatus_DetailView");
        }
    }
}
