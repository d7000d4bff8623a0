/*
 * Tests the button editor on the RejectedReason column. Clicking a cell opens a dialog with that
 * row's reason, OK writes the typed text back and Cancel leaves the row as it was.
 * BillingApprovals is an approval type whose column has no such editor, and clicking it must open
 * no dialog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using NUnit.Framework;
using PelriNo.BO;
using PelriNo.BO.Purchase;
using PelriNo.Sys.Interfaces;

namespace Tests
{
    public class RejectReasonTests : HostTest
    {
        // Approval rows of another module: its RejectedReason names no editor.
        public class BillingApprovals : SysaVelBaseObject, IBillingApprovalProcess
        {
            public BillingApprovals(Session s) : base(s) { }
            /// <summary>
            /// Id and ApproverUserId both return Oid, which is enough to satisfy the interface for
            /// this test.
            /// </summary>
            public Guid Id => Oid;
            public Guid ApproverUserId => Oid;
            public string RejectedReason { get; set; }
        }

        DataGridView Show(Type t)
        {
            var os = App.CreateObjectSpace();
            // Rows get "r0", "r1" and "r2" and are left uncommitted in the list view's object
            // space.
            for (int i = 0; i < 3; i++) t.GetProperty("RejectedReason").SetValue(os.CreateObject(t), "r" + i);
            App.ShowViewStrategy.ShowView(new ShowViewParameters(App.CreateListView(os, t, true)) { TargetWindow = TargetWindow.NewWindow }, null);
            return Find<DataGridView>(App.ShowViewStrategy.Windows.Last().Template);
        }

        /// <summary>
        /// NUnit compares this sequence with an array element by element.
        /// </summary>
        static object Reasons(DataGridView g) => g.Rows.Cast<DataGridViewRow>().Select(r => ((IBillingApprovalProcess)r.DataBoundItem).RejectedReason);

        [Test]
        public void OkCopiesTheTypedReasonOntoTheClickedRowCancelLeavesIt()
        {
            var g = Show(typeof(PurchaseRequisitionApprovals));
            string shown = null;
            // Records what the dialog first shows and its size, then types "late" before OK.
            Answer("DialogOK", f => { var t = Find<TextBox>(f); shown = t.Text + " " + f.Size; t.Text = "late"; });
            ClickCell(g, 1, "RejectedReason");
            // Text typed before Cancel must not reach the row.
            Answer("DialogCancel", f => Find<TextBox>(f).Text = "x");
            ClickCell(g, 1, "RejectedReason");
            Assert.AreEqual("r1 {Width=800, Height=600}", shown);
            Assert.AreEqual(new[] { "r0", "late", "r2" }, Reasons(g));
        }

        [Test]
        public void AColumnWithoutTheButtonEditorOpensNoDialog()
        {
            ClickCell(Show(typeof(BillingApprovals)), 1, "RejectedReason");
            // HostTest would cancel and log an unanswered dialog, so an empty Messages also shows
            // that no modal window opened.
            CollectionAssert.IsEmpty(Messages);
        }
    }
}
