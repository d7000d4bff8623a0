/*
 * Tests the form that closes outstanding purchase documents. Rows are written straight to the
 * database with SQL, the form is opened through its list view shortcut, and filter rows are ticked
 * and filled. Inquiry then fills a grid, and Save writes IsClosed after a confirmation. Codes are
 * new GUIDs in every test, so rows left by earlier tests in the same database do not match the
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using NUnit.Framework;
using PelriNo.BO.Purchase;
using PelriNo.Xpo;
using SYSAVEL.ERP.Win.Forms.Purchases;

namespace Tests
{
    public class BatchCloseTests : HostTest
    {
        /// <summary>
        /// _po is _pr plus "O", so the two codes differ and a code filter can tell the documents
        /// apart.
        /// </summary>
        string _pr, _po;
        /// <summary>
        /// The PR is dated on this day and the PO one month later. The date-range case depends on
        /// that gap.
        /// </summary>
        readonly DateTime _jan = new DateTime(2001, 1, 10);

        // One instance runs every test.
        [SetUp]
        public void NewCodes() { _pr = "" + Guid.NewGuid(); _po = _pr + "O"; }

        static object Sql(string sql, params object[] v)
        {
            using var c = DefaultConnection.CreateConnection();
            var cmd = new SqlCommand(sql, c);
            for (int i = 0; i < v.Length; i++) cmd.Parameters.AddWithValue("@p" + i, v[i]);
            c.Open();
            return cmd.ExecuteScalar();
        }

        /// <summary>
        /// Example: kind "PurchaseOrder" inserts into PurchaseOrders the columns PurchaseOrderCode
        /// and PurchaseOrderDate. The new creditor's CompanyCode equals the document code, so a
        /// supplier filter on _pr matches only the PR.
        /// </summary>
        void Doc(string kind, string code, DateTime date)
        {
            Guid s = Guid.NewGuid();
            Sql("Insert Into Creditors (Id, CompanyCode) Values (@p0, @p1)", s, code);
            Sql($"Insert Into {kind}s (Id, {kind}Code, {kind}Date, CreditorId) Values (@p0, @p1, @p2, @p3)", Guid.NewGuid(), code, date, s);
        }

        // PR _pr (January, supplier _pr), PO _po (February) in the database; the form opened, both ticked.
        CloseOutstandingPurchaseDocuments Open(bool docs = true)
        {
            App.ProcessShortcut(new ViewShortcut("CloseOutstandingPurchaseDocuments_ListView", null));
            var f = Application.OpenForms.OfType<CloseOutstandingPurchaseDocuments>().Single();
            // With docs false the form comes back with nothing inserted or ticked, for the
            // empty-filter cases.
            if (!docs) return f;
            Doc("PurchaseRequisition", _pr, _jan);
            Doc("PurchaseOrder", _po, _jan.AddMonths(1));
            Tick(f, "PurchaseRequisitionCode", _pr);
            Tick(f, "PurchaseOrderCode", _po);
            return f;
        }

        /// <summary>
        /// Finds the filter row by the field name anywhere in the form and ticks its Checked box.
        /// Value i then fills child control i+1: a DateTimePicker takes a DateTime, and any other
        /// control takes text. Example: Tick(f, "TransactionDate", from, to) fills children 1 and
        /// 2.
        /// </summary>
        static void Tick(Form f, string field, params object[] v)
        {
            Control row = f.Controls.Find(field, true)[0];
            ((CheckBox)row.Controls["Checked"]).Checked = true;
            for (int i = 0; i < v.Length; i++)
                if (row.Controls[i + 1] is DateTimePicker d) d.Value = (DateTime)v[i]; else row.Controls[i + 1].Text = (string)v[i];
        }

        static DataGridView Inquire(CloseOutstandingPurchaseDocuments f)
        {
            f.GenericNavBar.NavItemInquiry.PerformClick();
            // Returns the first grid found in the form after Inquiry has run.
            return Find<DataGridView>(f);
        }

        /// <summary>
        /// Each row becomes "DocType DocumentCode", for example "PR " + _pr.
        /// </summary>
        static string[] Rows(DataGridView g) => g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["DocType"].Value + " " + r.Cells["DocumentCode"].Value).ToArray();

        [TestCase("Yes", 2)]
        [TestCase("No", 0)]
        public void InquiryListsTickedDocumentsAndSaveWritesIsClosed(string answer, int closed)
        {
            var f = Open();
            var g = Inquire(f);
            CollectionAssert.AreEquivalent(new[] { "PR " + _pr, "PO " + _po }, Rows(g));
            // A click on the IsClosed header ticks the column for every row before Save asks for
            // confirmation.
            ClickHeader(g, "IsClosed");
            Answer(answer);
            f.GenericNavBar.NavItemSave.PerformClick();
            // The two flags are added together: 2 means both documents were closed, 0 means
            // neither was.
            Assert.AreEqual(closed, Convert.ToInt32(Sql("Select R.IsClosed + O.IsClosed From PurchaseRequisitions R, PurchaseOrders O Where PurchaseRequisitionCode = @p0 And PurchaseOrderCode = @p1", _pr, _po)));
        }

        [TestCase(null)]
        [TestCase("")]
        public void InquiryWithoutDocumentValueAsksForAFilter(string code)
        {
            var f = Open(false);
            // null leaves every filter row unticked. "" ticks the PO row with an empty code. Both
            // must give no rows and one prompt.
            if (code != null) Tick(f, "PurchaseOrderCode", code);
            Assert.IsEmpty(Rows(Inquire(f)));
            CollectionAssert.AreEqual(new[] { "Please specify your document filter!" }, Messages);
        }

        // Only the PR, whose code and supplier code hold a quote, passes the More Filters.
        [TestCase("CompanyCode")]
        [TestCase("TransactionDate")]
        public void MoreFiltersKeepOnlyMatchingDocuments(string field)
        {
            // _po was set in SetUp before this append, so only the PR code and its supplier code
            // gain the quote.
            _pr += "O'Neil";
            var f = Open();
            if (field == "CompanyCode") Tick(f, field, _pr);
            else Tick(f, field, _jan.AddDays(-5), _jan);
            CollectionAssert.AreEqual(new[] { "PR " + _pr }, Rows(Inquire(f)));
            CollectionAssert.AreEqual(new[] { "Other Document Filter", "Supplier Filter" }, Labels(f.Controls.Find("advFilterControl", true)[0]));
        }

        /// <summary>
        /// Depth first: a Label with text yields that text, and any other control is searched
        /// through its children.
        /// </summary>
        static IEnumerable<string> Labels(Control c) => c.Controls.Cast<Control>().SelectMany(x => x is Label l && l.Text != "" ? new[] { l.Text } : Labels(x));

        [Test]
        public void DoubleClickOpensTheDocumentUnderTheMouse()
        {
            var os = App.CreateObjectSpace();
            os.CreateObject<PurchaseRequisitions>().PurchaseRequisitionCode = _pr;
            os.CreateObject<PurchaseOrders>().PurchaseOrderCode = _po;
            os.CommitChanges();
            var g = Inquire(Open());
            int po = Array.IndexOf(Rows(g), "PO " + _po);
            // The current row is set to the other document, so the test shows that the row under
            // the mouse decides what opens.
            g.CurrentCell = g["DocType", 1 - po];
            // Puts the cursor 5 pixels inside the first cell of the PO row.
            Cursor.Position = g.PointToScreen(g.GetCellDisplayRectangle(0, po, false).Location + new Size(5, 5));
            Raise(g, "OnDoubleClick", EventArgs.Empty);
            Assert.AreEqual(_po, ((PurchaseOrders)App.ShowViewStrategy.Windows.Last().View.CurrentObject).PurchaseOrderCode);
        }
    }
}
