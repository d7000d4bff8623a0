/*
 * Tests controller behaviour in purchase views: which landing cost columns are shown, the
 * selection following the focused row, and a detail view rereading its invoice on save. Open
 * processes a view shortcut and returns the newest window.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using NUnit.Framework;
using PelriNo.BO.Purchase;
using PelriNo.Purchase.BO;

namespace Tests
{
    public class ListControllerTests : HostTest
    {
        /// <summary>
        /// With no key the shortcut carries no object key.
        /// </summary>
        Window Open(string id, object key = null)
        {
            App.ProcessShortcut(new ViewShortcut(id, key?.ToString()));
            return App.ShowViewStrategy.Windows.Last();
        }

        [Test]
        public void LandingCostColumnsWithASettingAreHiddenWhileTheModuleIsUnlicensed()
        {
            IObjectSpace os = App.CreateObjectSpace();
            // CostA gets an enabled setting, CostB a disabled one, and CostC none.
            foreach (var (f, on) in new[] { ("CostA", true), ("CostB", false) })
            {
                var s = os.CreateObject<LandingCostSettings>();
                s.ApplyTo = f; s.IsEnabled = on;
            }
            os.CommitChanges();
            var cols = Find<DataGridView>(Open("ProportionalOfLandingCost_ListView").Template).Columns;
            // Both columns that have a setting are hidden whatever IsEnabled says. Only CostC,
            // which has no setting, is shown.
            CollectionAssert.AreEqual(new[] { false, false, true }, new[] { "CostA", "CostB", "CostC" }.Select(c => cols[c].Visible));
        }

        [Test]
        public void FocusMovedFromTheFirstToTheThirdItemSelectsOnlyTheThird()
        {
            IObjectSpace os = App.CreateObjectSpace();
            for (int i = 0; i < 3; i++)
                os.CreateObject<PurchasePriceInquiryItem>();
            os.CommitChanges();
            var grid = Find<DataGridView>(Open("PurchasePriceInquiryItem_ListView").Template);
            // Reads IsSelected from the bound objects, not from the grid cells.
            bool[] Selected() => grid.Rows.Cast<DataGridViewRow>().Select(r => ((PurchasePriceInquiryItem)r.DataBoundItem).IsSelected).ToArray();
            // The first row is selected as soon as the list opens.
            CollectionAssert.AreEqual(new[] { true, false, false }, Selected());
            ClickCell(grid, 2, "PackingQty");
            CollectionAssert.AreEqual(new[] { false, false, true }, Selected());
        }

        // The rate changes in the store, not in the view's object space: only a re-read brings it to the editor.
        [Test]
        public void SaveRereadsTheInvoice()
        {
            IObjectSpace os = App.CreateObjectSpace();
            var invoice = os.CreateObject<PurchaseInvoices>();
            os.CommitChanges();
            Window w = Open("PurchaseInvoices_DetailView", invoice.Oid);
            Control rate = (Control)((PropertyEditor)((DetailView)w.View).FindItem("CurrencyRate")).Control;
            invoice.CurrencyRate = 2.5m;
            os.CommitChanges();
            // The change was committed through another object space, so the editor still shows the
            // value the view loaded.
            Assert.AreEqual(1m.ToString(), rate.Text);
            w.GetController<ModificationsController>().SaveAction.DoExecute();
            // Both texts come from decimal.ToString, so the test holds under any current culture.
            Assert.AreEqual(2.5m.ToString(), rate.Text);
        }
    }
}
