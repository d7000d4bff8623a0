/*
 * Tests the detail view that marks purchase documents closed. Open stores three requisitions,
 * three orders and three goods received notes, then returns the grid of one named list. Closed
 * clicks Save and reads every IsClosed back through a new object space as a string of 0/1 digits,
 * grouped in the order of Docs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using NUnit.Framework;
using PelriNo.BO.Purchase;

namespace Tests
{
    public class CloseStatusTests : HostTest
    {
        /// <summary>
        /// This order sets the digit groups: digits 1 to 3 are requisitions, 4 to 6 orders and 7 to
        /// 9 notes.
        /// </summary>
        static Type[] Docs = { typeof(PurchaseRequisitions), typeof(PurchaseOrders), typeof(GoodsReceivedNotes) };

        DataGridView Open(string list)
        {
            var os = App.CreateObjectSpace();
            // i / 3 gives 0,0,0,1,1,1,2,2,2, so each type gets three objects.
            for (int i = 0; i < 9; i++) os.CreateObject(Docs[i / 3]);
            os.CommitChanges();
            App.ProcessShortcut(new ViewShortcut("MarkPurchasesDocumentsCloseStatus_DetailView", null));
            return Find<DataGridView>((Control)((DetailView)App.ShowViewStrategy.Windows.Last().View).FindItem(list).Control);
        }

        // Saves; each document's IsClosed as a new object space reads it.
        string Closed(DataGridView g)
        {
            Find<ToolStrip>(g.FindForm()).Items["Save"].PerformClick();
            // The "is true" test counts a null value as 0.
            return string.Concat(Docs.SelectMany(t => App.CreateObjectSpace().GetObjects(t, null).Cast<object>()).Select(o => o.GetType().GetProperty("IsClosed").GetValue(o) is true ? 1 : 0));
        }

        [TestCase("PurchaseRequisitions", "001000000")]
        [TestCase("PurchaseOrders", "000001000")]
        [TestCase("GoodsReceivedNotes", "000000001")]
        public void TickClosesThatDocumentOnly(string list, string closed)
        {
            var g = Open(list);
            ClickCell(g, 2, "IsClosed");
            Assert.AreEqual("Is Closed", g.Columns["IsClosed"].ToolTipText);
            // Example: ticking row 2 of PurchaseOrders sets the sixth digit.
            Assert.AreEqual(closed, Closed(g));
        }

        [Test]
        public void HeaderBoxClosesItsListOnlyThenReopens()
        {
            var g = Open("PurchaseOrders");
            ClickCell(g, 1, "IsClosed");
            // With one row already ticked, the header click closes all three orders. The next
            // header click reopens all of them, the clicked row included.
            ClickHeader(g, "IsClosed");
            Assert.AreEqual("000111000", Closed(g));
            ClickHeader(g, "IsClosed");
            Assert.AreEqual("000000000", Closed(g));
        }
    }
}
