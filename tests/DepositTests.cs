/*
 * Tests how new purchase documents take up supplier deposits. Setting a source document moves its
 * deposit items across, and setting a supplier or a source without deposit items offers the
 * outstanding deposits in an inquiry dialog. All objects are created in one object space per test
 * through New, which sets properties by name. Open shows the document's detail view in a new
 * window. Reply queues an answer to the message box, then cancels the following dialog and counts
 * it in shown if it displayed an APDepositInquiry.
 */
using System;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using NUnit.Framework;
using PelriNo.BO.AP;
using PelriNo.BO.Purchase;

namespace Tests
{
    public class DepositTests : HostTest
    {
        /// <summary>
        /// Shared by the fixture objects and the detail views, so both work on the same uncommitted
        /// objects.
        /// </summary>
        IObjectSpace os;
        Creditors sup;

        [SetUp]
        public void Data() { shown = 0; os = App.CreateObjectSpace(); sup = os.CreateObject<Creditors>(); }

        /// <summary>
        /// nv holds name/value pairs. Example: New(t, "Supplier", sup) sets t's Supplier. An odd
        /// count throws on the missing value.
        /// </summary>
        object New(Type t, params object[] nv)
        {
            object o = os.CreateObject(t);
            for (int i = 0; i < nv.Length; i += 2) t.GetProperty((string)nv[i]).SetValue(o, nv[i + 1]);
            return o;
        }

        /// <summary>
        /// Each deposit is 100 for the shared supplier. l is the amount already linked.
        /// </summary>
        APDeposits Dep(int l) => (APDeposits)New(typeof(APDeposits), "Supplier", sup, "Amount", 100m, "LinkedAmount", (decimal)l);
        /// <summary>
        /// The first public property whose type implements IPurchaseDocument is taken as the source
        /// document. First throws if there is none.
        /// </summary>
        static PropertyInfo Src(Type t) => t.GetProperties().First(p => typeof(IPurchaseDocument).IsAssignableFrom(p.PropertyType));
        int shown;

        // Cancels and counts Deposit dialogs
        void Reply(string a) { Answer(a); Answer("DialogCancel", f => shown += App.ShowViewStrategy.Windows.Last().View.CurrentObject is APDepositInquiry ? 1 : 0); }

        IPurchaseDocument Open(Type t)
        {
            var d = New(t);
            App.ShowViewStrategy.ShowView(new ShowViewParameters(App.CreateDetailView(os, d, true)) { TargetWindow = TargetWindow.NewWindow }, null);
            return (IPurchaseDocument)d;
        }

        // The source carries 60 (90 local); the rate, if any, is 2.
        [Test]
        public void TransferSavesItemsAtRateThenAsks([Values(typeof(PurchaseOrders), typeof(GoodsReceivedNotes), typeof(CashPurchases), typeof(PurchaseInvoices))] Type t, [Values("Yes", "No")] string a)
        {
            Reply(a);
            var s = (IPurchaseDocument)New(Src(t).PropertyType, "Supplier", sup);
            s.DepositItems.Add((APDepositItems)New(typeof(APDepositItems), "Deposit", Dep(100), "Amount", 60m, "LocalAmount", 90m));
            var d = Open(t);
            // The rate is set before the source so that the transfer already uses it.
            t.GetProperty("CurrencyRate")?.SetValue(d, 2m);
            Src(t).SetValue(d, s);
            var i = d.DepositItems.Single();
            // Amount 60 is copied. LocalAmount is 60 × 2 = 120 where the type has CurrencyRate,
            // and otherwise the source's 90.
            Assert.AreEqual(new object[] { 60m, t.GetProperty("CurrencyRate") == null ? 90m : 120m, s.DepositItems[0].Deposit }, new object[] { i.Amount, i.LocalAmount, i.Deposit });
            StringAssert.StartsWith("Transferred", Messages.Single());
            Assert.AreEqual(a == "Yes" ? 1 : 0, shown);
        }

        [Test]
        public void NoneCarriedOffersOutstanding([Values(typeof(PurchaseOrders), typeof(GoodsReceivedNotes), typeof(CashPurchases), typeof(PurchaseInvoices))] Type t, [Values] bool bySource, [Values(40, 100)] int linked)
        {
            // A deposit linked for 40 still has 60 outstanding, so one offer and one dialog are
            // expected. A deposit linked for 100 gives neither.
            int o = linked < 100 ? 1 : 0;
            Dep(linked);
            Reply("Yes");
            var d = Open(t);
            if (bySource) Src(t).SetValue(d, New(Src(t).PropertyType, "Supplier", sup));
            else t.GetProperty("Supplier").SetValue(d, sup);
            Assert.AreEqual(new[] { o, o }, new[] { Messages.Count(m => m.Contains("outstanding")), shown });
        }

        // With a deposit linked, an invoice does not offer b again.
        [Test]
        public void DialogLinksTheTickedDeposit()
        {
            APDeposits a = Dep(40), b = Dep(0);
            Answer("Yes");
            Answer("DialogOK", f => ClickCell(Find<System.Windows.Forms.DataGridView>(f), 0, "IsSelected"));
            var d = (PurchaseInvoices)Open(typeof(PurchaseInvoices));
            // The rate of 2 makes the linked 60 worth 120 locally.
            d.CurrencyRate = 2;
            d.Supplier = sup;
            var i = d.DepositItems.Single();
            // The ticked deposit a gives its remaining 60 and drops to 0 outstanding, while b
            // keeps 100.
            Assert.AreEqual(new[] { 60m, 120m, 0m, 100m }, new[] { i.Amount, i.LocalAmount, a.OutstandingAmount, b.OutstandingAmount });
            d.GoodsReceivedNote = os.CreateObject<GoodsReceivedNotes>();
            // Setting a goods received note afterwards adds no second message box.
            Assert.AreEqual(1, Messages.Count);
        }
    }
}
