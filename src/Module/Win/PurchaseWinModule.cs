/*
 * Registers the Windows Forms layer of the purchase module with XAF by declaring the property
 * editors and controllers it contributes, the modules it depends on, and two report types to be
 * secured. The constructor calls InitializeComponent, which fills RequiredModuleTypes so those
 * modules are loaded with this one. Setup(ApplicationModulesManager) adds the report types to the
 * security strategy before running the base setup. Setup(XafApplication) hooks shortcut processing
 * so that one navigation view id opens a WinForms form instead of an XAF view. No exported
 * business types and no database updaters are declared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Updating;
using PelriNo.Sys.Helpers;
using PelriNo.Purchase;
using DevExpress.ExpressApp.Security;

namespace PelriNo.Purchase.Module.Win {
    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed class PurchaseWinModule : ModuleBase {
        private System.ComponentModel.IContainer components = null;

        public PurchaseWinModule() {
            InitializeComponent();
        }
        /// <summary>
        /// Adds the three custom editors to the types this module registers, so view items can
        /// select them by the alias in their PropertyEditor attribute.
        /// </summary>
        protected override IEnumerable<Type> GetRegularTypes() {
            return new Type[] {
                typeof(PelriNo.GST.Win.Editors.QnEPRApproverRejectReasonEditor),
                typeof(PelriNo.Purchase.Win.Editors.PackingPurchasePropertyEditor),
                typeof(PelriNo.Purchase.Win.Editors.PackingQtyPurchasePropertyEditor)
            };
        }
        protected override IEnumerable<Type> GetDeclaredExportedTypes() {
            return new Type[] { };
        }
        /// <summary>
        /// Each type listed here is a controller this module supplies to the application; the
        /// deposit controllers are Win subclasses of shared controllers and override how the
        /// deposit prompt is shown.
        /// </summary>
        protected override IEnumerable<Type> GetDeclaredControllerTypes() {
            return new Type[] {
                  typeof(PelriNo.Purchase.Controllers.ApprovalLevelValueRangeWinViewController)
                , typeof(PelriNo.Purchase.Controllers.PRApproverRejectReasonController)
                , typeof(PelriNo.Purchase.Win.Controllers.WinLandingCostViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.PurchasePriceInquiryItemsListViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.PurchaseInvoiceSaveController)
                , typeof(PelriNo.Purchase.Win.Controllers.WinPurchaseRequistionApprovalEmailController)

                , typeof(PelriNo.Purchase.Win.Controllers.MarkPurchasesDocumentsCloseStatus.WinMarkGoodsReceivedNotesCloseStatusViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.MarkPurchasesDocumentsCloseStatus.WinMarkPurchaseOrdersCloseStatusViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.MarkPurchasesDocumentsCloseStatus.WinMarkPurchaseRequisitionsCloseStatusViewController)
                
                , typeof(PelriNo.Purchase.Win.Controllers.WinGRNDepositViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.WinCashPurchaseDepositViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.WinPurchaseOrderDepositViewController)
                , typeof(PelriNo.Purchase.Win.Controllers.WinPurchaseInvoiceDepositViewController),
            };
        }

        /// <summary>
        /// Returns an empty array, so this module contributes no database update steps whatever
        /// versionFromDB holds.
        /// </summary>
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) {
            return new ModuleUpdater[]{};
        }

        public override void Setup(ApplicationModulesManager moduleManager)
        {
            // The two report types are added to the security strategy's additional secured types
            // so permissions can be assigned to them as well as to persistent classes.
            SecurityStrategy.AdditionalSecuredTypes.Add(typeof(SYSAVEL.ERP.Reports.Purchases.Files.Main._6_MonthPurchasesAnalysis));
            SecurityStrategy.AdditionalSecuredTypes.Add(typeof(SYSAVEL.ERP.Reports.Purchases.Files.Main._12_MonthPurchasesAnalysis));

            base.Setup(moduleManager);
        }

        public override void Setup(XafApplication application) {
            base.Setup(application);
            // Manage various aspects of the application UI and behavior at the module level.
            application.CustomProcessShortcut += application_CustomProcessShortcut;
        }

        /// <summary>
        /// Only the close-outstanding-documents view id is intercepted. It is marked handled so XAF
        /// does not try to build that view itself, and the form is opened through ViewHelper
        /// instead. Any other ViewId falls through and is processed normally.
        /// </summary>
        private void application_CustomProcessShortcut(object sender, CustomProcessShortcutEventArgs e) {
            switch (e.Shortcut.ViewId) {
                case "CloseOutstandingPurchaseDocuments_ListView":
                    e.Handled = true;
                    ViewHelper.ShowForm<SYSAVEL.ERP.Win.Forms.Purchases.CloseOutstandingPurchaseDocuments>(null);
                    break;

            }
        }

        /// <summary>
        /// The designer container is disposed only on an explicit dispose and only when it exists;
        /// the base class is always given the chance to release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lists the modules that must be loaded together with this one: the shared purchase
        /// module, the XAF WinForms system module, the base Win module, and the serial number and
        /// batch number Win modules.
        /// </summary>
        private void InitializeComponent() {
            this.RequiredModuleTypes.Add(typeof(PurchaseModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule));
            this.RequiredModuleTypes.Add(typeof(PelriNo.Base.Win.PelriNoWinModule));
            this.RequiredModuleTypes.Add(typeof(BS.SerialNumber.Win.SerialNumberWinModule));
            this.RequiredModuleTypes.Add(typeof(BS.BatchNumber.Win.BatchNumberWinModule));
        }
    }
}
