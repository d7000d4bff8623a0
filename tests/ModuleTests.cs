/*
 * Checks what App.Setup in HostTest registers: controllers, three editor keys, the listed modules,
 * two secured report types and a navigation item for the closing list view.
 */
using System.Linq;
using DevExpress.ExpressApp.Security;
using NUnit.Framework;
using SYSAVEL.ERP.Reports.Purchases.Files.Main;

namespace Tests
{
    public class ModuleTests : HostTest
    {
        [Test]
        public void SetupRegistersTheModulesControllersEditorsAndSecuredReports()
        {
            // An exact count, so adding or removing a controller in a namespace under
            // PelriNo.Purchase changes it.
            Assert.AreEqual(13, App.ControllerTypes.Count(t => t.Namespace.StartsWith("PelriNo.Purchase")));
            CollectionAssert.IsSupersetOf(App.EditorTypes.Keys, new[] { "QnEPRApproverRejectReasonEditor", "PackingPurchasePropertyEditor", "PackingQtyPurchasePropertyEditor" });
            // A superset check: other modules may be loaded as well.
            CollectionAssert.IsSupersetOf(App.Modules.Select(m => m.GetType().Name), new[] { "PurchaseModule", "SystemWindowsFormsModule", "PelriNoWinModule", "SerialNumberWinModule", "BatchNumberWinModule", "PurchaseWinModule" });
            CollectionAssert.IsSupersetOf(SecurityStrategy.AdditionalSecuredTypes, new[] { typeof(_6_MonthPurchasesAnalysis), typeof(_12_MonthPurchasesAnalysis) });
            CollectionAssert.Contains(App.NavigationItems, "CloseOutstandingPurchaseDocuments_ListView");
        }
    }
}
