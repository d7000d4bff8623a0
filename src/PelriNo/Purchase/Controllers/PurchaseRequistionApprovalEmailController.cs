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
    // After a purchase requisition's Save, lets the platform send the approval e-mails.
    public abstract class PurchaseRequistionApprovalEmailController : ViewController<DetailView>
    {
        ModificationsController _Modifications;

        protected PurchaseRequistionApprovalEmailController() { TargetObjectType = typeof(PurchaseRequisitions); }

        protected override void OnActivated()
        {
            base.OnActivated();
            _Modifications = Frame.GetController<ModificationsController>();
            if (_Modifications != null)
                _Modifications.SaveAction.Executed += SaveAction_Executed;
        }

        protected override void OnDeactivated()
        {
            if (_Modifications != null)
                _Modifications.SaveAction.Executed -= SaveAction_Executed;
            base.OnDeactivated();
        }

        void SaveAction_Executed(object sender, ActionBaseEventArgs e)
        {
            if (View.CurrentObject is PurchaseRequisitions requisition)
                SendApprovalAlertEmail(ObjectSpace, requisition);
        }

        protected abstract void SendApprovalAlertEmail(IObjectSpace os, PurchaseRequisitions requisition);

        // The requisition as plain text, named after its code.
        protected Attachment PrepareReport(IObjectSpace os, PurchaseRequisitions requisition)
        {
            string text = "Purchase Requisition: " + requisition.PurchaseRequisitionCode + "\r\nDate: " + requisition.PurchaseRequisitionDate.ToString("yyyy-MM-dd")
                + "\r\nRequested By: " + Name(requisition.RequestByUser) + string.Concat(requisition.PurchaseRequisitionApprovalsCollection.OrderBy(o => o.Level).Select(o =>
                "\r\nLevel " + o.Level + ": " + Name(o.ApproverUser) + " - " + (o.IsApproved ? "Approved" : o.IsRejected ? "Rejected " + o.RejectedReason : "Pending")));
            return new Attachment(new MemoryStream(Encoding.UTF8.GetBytes(text)), requisition.PurchaseRequisitionCode + ".txt", "text/plain");
        }

        static string Name(SysaVelUser user) => user?.FullName ?? user?.UserName;

        protected void ProcessApproverEmail(PurchaseRequisitions requisition, UserEmailSettings setup, string from, string to, Attachment attachment)
        {
            string code = requisition.PurchaseRequisitionCode;
            Send(setup, from, to, "Purchase Requisition " + code + " - Approval Required", "Purchase requisition " + code + " is waiting for your approval.", attachment);
        }

        // Tells the requester: submitted to approverName, or approved / rejected by approverName once decided.
        protected void ProcessRequestorEmail(PurchaseRequisitions requisition, UserEmailSettings setup, string from, string to, string approverName, Attachment attachment, bool decided, bool approved)
        {
            string code = requisition.PurchaseRequisitionCode, status = !decided ? "Submitted" : approved ? "Approved" : "Rejected";
            Send(setup, from, to, "Purchase Requisition " + code + " - " + status, "Purchase requisition " + code
                + (decided ? " has been " + status.ToLower() + " by " : " has been submitted for approval to ") + approverName + ".", attachment);
        }

        static void Send(UserEmailSettings setup, string from, string to, string subject, string body, Attachment attachment)
        {
            using (MailMessage mail = new MailMessage(from, to, subject, body))
            using (SmtpClient client = new SmtpClient(setup.SmtpServer, setup.SmtpPort) { EnableSsl = setup.EnableSsl })
            {
                if (!string.IsNullOrEmpty(setup.UserName))
                    client.Credentials = new NetworkCredential(setup.UserName, setup.Password);
                // Each mail gets its own copy: the caller shares one attachment between mails.
                byte[] content = ((MemoryStream)attachment.ContentStream).ToArray();
                mail.Attachments.Add(new Attachment(new MemoryStream(content), attachment.Name, attachment.ContentType.MediaType));
                client.Send(mail);
            }
        }
    }
}
