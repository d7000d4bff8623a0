/*
 * Tests that saving a purchase requisition's detail view sends mail to the next approver and to
 * the requester, and that no mail goes out without the sender's SMTP settings or without a Yes
 * answer. A loopback listener on a background thread plays a minimal SMTP server and keeps each
 * session's commands and message text in Mails. Save creates three users, gives one of them email
 * settings that point at that listener, builds a requisition with two approval levels, then opens
 * its detail view and runs Save. The tests parse the captured text and check the message boxes
 * that HostTest records. Setting _refuse makes the server reject MAIL, which drives the failure
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using NUnit.Framework;
using PelriNo.BO.Purchase;
using PelriNo.BO.UserSetting;
using PelriNo.Security.BO;

namespace Tests
{
    public class ApprovalEmailTests : HostTest
    {
        /// <summary>
        /// Written by the listener thread and read by the test thread only after Save has returned.
        /// </summary>
        readonly List<string> Mails = new List<string>();
        /// <summary>
        /// Port 0 lets the system pick a free port, and Save reads that port back from
        /// LocalEndpoint.
        /// </summary>
        TcpListener _smtp;
        /// <summary>
        /// Read by the listener thread on every reply, so a test can set it after SetUp and before
        /// Save.
        /// </summary>
        bool _refuse;

        // SMTP sink keeping each DATA with its commands; _refuse: 554 to MAIL.
        [SetUp]
        public void Smtp()
        {
            Mails.Clear(); _refuse = false;
            // One fixture instance runs every test, so the previous test's listener is stopped
            // before a new one is started.
            _smtp?.Stop();
            (_smtp = new TcpListener(IPAddress.Loopback, 0)).Start();
            // Stopping the listener makes AcceptTcpClient throw, and the catch ends the accept
            // loop quietly. IsBackground keeps the thread from holding the test process open.
            new Thread(() => { try { for (;;) Talk(_smtp.AcceptTcpClient()); } catch { } }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs on the accept thread, so sessions are handled one after another.
        /// </summary>
        void Talk(TcpClient c)
        {
            var r = new StreamReader(c.GetStream());
            // SMTP lines end in CRLF, and AutoFlush sends each reply before the next command is
            // read.
            var w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
            string m = "", l;
            // Greets first, treats a closed stream (null) as QUIT, and answers every command with
            // 250, or with 554 for MAIL while _refuse is set. The reply to the DATA line is
            // written only after the body has been read, so it acknowledges the message.
            for (w.WriteLine("220 hi"); (l = r.ReadLine() ?? "QUIT") != "QUIT"; w.WriteLine(_refuse && l.StartsWith("MAIL") ? "554 no" : "250 ok"))
                if ((m += l + "\n").EndsWith("DATA\n"))
                {
                    // The body lines up to the lone "." are appended to the same text after the
                    // commands, so the header regex in the test sees From, To and Subject.
                    w.WriteLine("354 go");
                    while ((l = r.ReadLine()) != ".") m += l + "\n";
                    Mails.Add(m);
                }
            w.WriteLine("221 bye");
            c.Close();
        }

        // Requester u0; approvers u1, u2 at levels 1, 2: the first approved, the next rejected if asked; approved -1: no approvers.
        void Save(int approved, bool rejected, int setupFor)
        {
            var os = App.CreateObjectSpace();
            // Index 0 is the requester. User i is named "N" + i with address "u" + i + "@t".
            var u = Enumerable.Range(0, 3).Select(i => { var x = os.CreateObject<SysaVelUser>(); x.FullName = "N" + i; x.Email = "u" + i + "@t"; return x; }).ToArray();
            var s = os.CreateObject<UserEmailSettings>();
            // Only user setupFor gets settings, so mail can go out only when that user is the
            // sender.
            s.SystemUserId = u[setupFor].Oid; s.SmtpServer = "127.0.0.1"; s.SmtpPort = ((IPEndPoint)_smtp.LocalEndpoint).Port;
            var pr = os.CreateObject<PurchaseRequisitions>();
            pr.PurchaseRequisitionCode = "PR-7"; pr.RequestByUser = u[0];
            for (int l = 1; l < 3; l++)
            {
                var a = os.CreateObject<PurchaseRequisitionApprovals>();
                // Example: approved=1, rejected=false gives level 1 approved and level 2 open.
                // approved=0, rejected=true gives level 1 rejected. approved=-1 leaves both levels
                // without an approver.
                a.Level = l; a.ApproverUser = approved < 0 ? null : u[l]; a.IsApproved = l <= approved; a.IsRejected = rejected && l == approved + 1;
                pr.PurchaseRequisitionApprovalsCollection.Add(a);
            }
            // Committed first so the shortcut can load the requisition by its key.
            os.CommitChanges();
            App.ProcessShortcut(new ViewShortcut("PurchaseRequisitions_DetailView", pr.Oid + ""));
            App.ShowViewStrategy.Windows.Last().GetController<ModificationsController>().SaveAction.DoExecute();
        }

        // sent: each mail's "from>to subject"; told: in the last; report: in each attachment.
        [TestCase(0, false, "u0@t>u1@t Approval Required|u0@t>u0@t Submitted", "for approval to N1.", "N1 - Pending")]
        [TestCase(1, false, "u1@t>u2@t Approval Required|u1@t>u0@t Approved", "approved by N1.", "N1 - Approved")]
        [TestCase(2, false, "u2@t>u0@t Approved", "approved by N2.", "N2 - Approved")]
        [TestCase(0, true, "u1@t>u0@t Rejected", "rejected by N1.", "N1 - Rejected")]
        public void SaveMailsNextLevelAndRequester(int approved, bool rejected, string sent, string told, string report)
        {
            Answer("Yes");
            // The sender is the user who acted last. Example: approved=0 makes it u0, the
            // requester; rejected at level 1 makes it u1.
            Save(approved, rejected, approved + (rejected ? 1 : 0));
            // The greedy ".* - " keeps only the subject text after the last " - ". Example for
            // approved=1: "u1@t>u2@t Approval Required|u1@t>u0@t Approved".
            Assert.AreEqual(sent, string.Join("|", Mails.Select(m => Regex.Match(m, "From: (.*)\nTo: (.*)\nSubject: .* - (.*)").Result("$1>$2 $3"))));
            StringAssert.Contains(told, Mails.Last());
            foreach (string m in Mails)
                StringAssert.Contains(report, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(m, "filename=PR-7.txt\n\n([^ ]+?)\n\n").Groups[1].Value)));
            // Messages[0] is the box answered Yes, so the confirmation is the next one.
            Assert.AreEqual("Approval email has been sent.", Messages[1]);
        }

        // No SMTP account for the sender: nobody asked; or answered No.
        [TestCase(0, 1, 0)]
        [TestCase(1, 0, 0)]
        [TestCase(2, 1, 0)]
        [TestCase(0, 0, 1)]
        [TestCase(-1, 0, 0)]
        public void NothingIsSent(int approved, int setupFor, int asked)
        {
            if (asked > 0) Answer("No");
            Save(approved, false, setupFor);
            // Example: (0, 1, 0) gives settings to u1 while u0 sends, so no question is asked.
            // (-1, 0, 0) has no approvers, so no question is asked even though the sender has
            // settings.
            Assert.AreEqual(asked, Messages.Count);
            CollectionAssert.IsEmpty(Mails);
        }

        [Test]
        public void RefusedSendClosesStatusShowsFailure()
        {
            Answer("Yes");
            _refuse = true;
            Save(0, false, 0);
            // The progress form is looked up by name. Null means it was closed by the time Save
            // returned.
            Assert.IsNull(System.Windows.Forms.Application.OpenForms["ProgressStatus"]);
            StringAssert.StartsWith("Fail on send.", Messages[1]);
        }
    }
}
