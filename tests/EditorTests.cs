using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NUnit.Framework;
using PelriNo.BO.Maint;
using PelriNo.BO.Purchase;
using PelriNo.Purchase.BO;

namespace Tests
{
    public class EditorTests : HostTest
    {
        // The member's editor in the detail view of the object with this key (of a new one without).
        Control Open(string type, object key, string member, out DetailView view)
        {
            App.ProcessShortcut(new ViewShortcut(type + "_DetailView", key?.ToString()));
            view = (DetailView)App.ShowViewStrategy.Windows.Last().View;
            return (Control)((PropertyEditor)view.FindItem(member)).Control;
        }

        [TestCase("45", 30)]
        [TestCase("0", 1)]
        public void TypedApprovalLevelIsClampedTo1To30(string typed, int level)
        {
            Control spin = Open("PurchaseRequisitionApprovals", null, "Level", out DetailView v);
            spin.Text = "2"; // first a valid level on the new row's 0
            spin.Text = typed;
            Assert.AreEqual(level, ((PurchaseRequisitionApprovals)v.CurrentObject).Level);
            Assert.AreEqual(level.ToString(), spin.Text);
        }

        // Only the named setting (3) is stored: each editor reads its own, the other's is missing to it.
        [TestCase("Packing", "PackingPrice", 2.5, "2.500")]
        [TestCase("PackingQty", "PackingPrice", 2.25, "2")]
        [TestCase("Packing", "PackingPrice", 0, "")]
        [TestCase("PackingQty", "PackingQty", 2.5, "2.500")]
        [TestCase("Packing", "PackingQty", 2.25, "2")]
        public void PackingEditorShowsThePlacesOfItsSetting(string setting, string member, decimal value, string shown)
        {
            var os = App.CreateObjectSpace();
            var s = os.CreateObject<SystemData>();
            s.Name = setting + "DecimalPointInPurchase"; s.Value = "3";
            var item = os.CreateObject<PurchasePriceInquiryItem>();
            item.PackingPrice = item.PackingQty = value;
            os.CommitChanges();
            Assert.AreEqual(shown, Open("PurchasePriceInquiryItem", item.Oid, member, out _).Text);
        }
    }
}
