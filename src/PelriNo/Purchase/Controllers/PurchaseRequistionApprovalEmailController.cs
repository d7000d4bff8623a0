/*
 * Sends purchase-requisition emails after the detail view's Save action has run. Activation hooks
 * the frame's Save action and deactivation unhooks it; after a save with a requisition on screen,
 * the subclass's SendApprovalAlertEmail does the rest. Subclasses build one text attachment with
 * PrepareReport and pass it to ProcessApproverEmail or ProcessRequestorEmail. Both go through
 * Send, which builds the subject and body and delivers the mail over SMTP with the given settings.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using PelriNo.BO.Purchase;
using PelriNo.BO.UserSetting;
using PelriNo.Security.BO;

namespace PelriNo.Purchase.Controllers
{
    public abstract class PurchaseRequistionApprovalEmailController : ViewController<DetailView>
    {
        /// <summary>
        /// Kept so OnDeactivated unhooks the handler from the same controller it was attached to.
        /// </summary>
        ModificationsController _Modifications;

        protected PurchaseRequistionApprovalEmailController() { TargetObjectType = typeof(PurchaseRequisitions); }

        protected override void OnActivated()
        {
            base.OnActivated();
            (_Modifications = Frame.GetController<ModificationsController>()).SaveAction.Executed += SaveAction_Executed;
        }

        protected override void OnDeactivated()
        {
            _Modifications.SaveAction.Executed -= SaveAction_Executed;
            base.OnDeactivated();
        }

        void SaveAction_Executed(object sender, ActionBaseEventArgs e)
        {
            if (View.CurrentObject is PurchaseRequisitions requisition)
                SendApprovalAlertEmail(ObjectSpace, requisition);
        }

        protected abstract void SendApprovalAlertEmail(IObjectSpace os, PurchaseRequisitions requisition);

        /// <summary>
        /// Builds a plain-text summary: the code, the date as yyyy-MM-dd, the requester, then one
        /// line per approval ordered by Level. Approved is checked before rejected, so an approval
        /// flagged both shows Approved; e.g. level 1 approved and level 2 undecided give "Level 1:
        /// &lt;name&gt; - Approved" then "Level 2: &lt;name&gt; - Pending".
        /// </summary>
        protected Attachment PrepareReport(IObjectSpace os, PurchaseRequisitions r)
        {
            string text = "Purchase Requisition: " + r.PurchaseRequisitionCode + "\r\nDate: " + r.PurchaseRequisitionDate.ToString("yyyy-MM-dd")
                + "\r\nRequested By: " + Name(r.RequestByUser) + string.Concat(r.PurchaseRequisitionApprovalsCollection.OrderBy(o => o.Level).Select(o =>
                "\r\nLevel " + o.Level + ": " + Name(o.ApproverUser) + " - " + (o.IsApproved ? "Approved" : o.IsRejected ? "Rejected " + o.RejectedReason : "Pending")));
            // The text is wrapped in a MemoryStream because Send copies the attachment by casting
            // its stream to MemoryStream.
            return new Attachment(new MemoryStream(Encoding.UTF8.GetBytes(text)), r.PurchaseRequisitionCode + ".txt", "text/plain");
        }

        /// <summary>
        /// A null FullName falls back to UserName, but an empty one does not; a null user gives
        /// null.
        /// </summary>
        static string Name(SysaVelUser user) => user?.FullName ?? user?.UserName;

        protected void ProcessApproverEmail(PurchaseRequisitions requisition, UserEmailSettings setup, string from, string to, Attachment attachment)
            => Send(requisition, setup, from, to, "Approval Required", " is waiting for your approval.", attachment);

        protected void ProcessRequestorEmail(PurchaseRequisitions requisition, UserEmailSettings setup, string from, string to, string approverName, Attachment attachment, bool decided, bool approved)
        {
            // The approved flag only counts once decided, e.g. decided and approved gives
            // "Approved" and the body "... has been approved by <name>.", while undecided names
            // the approver it was submitted to.
            string status = !decided ? "Submitted" : approved ? "Approved" : "Rejected";
            Send(requisition, setup, from, to, status, (decided ? " has been " + status.ToLower() + " by " : " has been submitted for approval to ") + approverName + ".", attachment);
        }

        static void Send(PurchaseRequisitions requisition, UserEmailSettings setup, string from, string to, string subject, string text, Attachment attachment)
        {
            string code = requisition.PurchaseRequisitionCode;
            // Disposing the message disposes the copy added to it, so the caller's attachment
            // stays usable for the next mail.
            using (var mail = new MailMessage(from, to, "Purchase Requisition " + code + " - " + subject, "Purchase requisition " + code + text))
            using (var client = new SmtpClient(setup.SmtpServer, setup.SmtpPort) { EnableSsl = setup.EnableSsl })
            {
                // Credentials are set only when the settings hold a user name; otherwise the
                // client sends with none.
                if (!string.IsNullOrEmpty(setup.UserName))
                    client.Credentials = new NetworkCredential(setup.UserName, setup.Password);
                // A copy per mail: the caller shares one attachment between mails.
                mail.Attachments.Add(new Attachment(new MemoryStream(((MemoryStream)attachment.ContentStream).ToArray()), attachment.Name, attachment.ContentType.MediaType));
                client.Send(mail);
            }
        }
    }
}
