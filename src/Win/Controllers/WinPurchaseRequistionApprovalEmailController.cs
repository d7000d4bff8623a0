/*
 * Sends approval emails for a purchase requisition, choosing one of three paths by its approval
 * state. Each path picks approval rows by level, loads the users from the object space and
 * requires each to have an email address. It then looks up a UserEmailSettings record, asks for
 * confirmation and builds one report attachment. The mails are passed to ProcessApproverEmail and
 * ProcessRequestorEmail. A progress status is shown while sending and closed on success or
 * failure, and any exception is reported in a message box with its full text.
 */
namespace PelriNo.Purchase.Win.Controllers
{
    using System;
    using System.Linq;
    using DevExpress.Data.Filtering;
    using DevExpress.ExpressApp;
    using PelriNo.Base.Win.Helpers;
    using PelriNo.BO.Purchase;
    using PelriNo.BO.UserSetting;
    using PelriNo.Purchase.Controllers;
    using PelriNo.Sys.Interfaces;
    using PelriNo.Security.BO;
    using System.Net.Mail;
    using SYSAVEL.ERP.Win;

    public class WinPurchaseRequistionApprovalEmailController : PurchaseRequistionApprovalEmailController
    {
        /// <summary>
        /// The same confirmation question is shown on all three email paths.
        /// </summary>
        const string message = "Do you want to send email notification to further level for approval or update status to purchaser?";

        public WinPurchaseRequistionApprovalEmailController() : base() { }

        /// <summary>
        /// Example: HasApproved true with IsApproved and IsRejected both false means a level has
        /// approved but the requisition is not final, so mail goes to the next level. Either final
        /// flag set selects the status mail, and none of the three flags set selects level 1.
        /// </summary>
        protected override void SendApprovalAlertEmail(IObjectSpace os, PurchaseRequisitions requisition)
        {
            if (!requisition.HasApproved && !requisition.IsRejected && !requisition.IsApproved)
            {
                EmailToLevel1(os, requisition);
            }
            else if (requisition.IsRejected || requisition.IsApproved)
            {
                EmailApprovalStatus(os, requisition);
            }
            else
            {
                EmailToNextLevel(os, requisition);
            }
        }

        private void EmailToNextLevel(IObjectSpace os, PurchaseRequisitions requisition)
        {
            // Latest is the highest-level row already approved or rejected, and current is the
            // lowest-level row still undecided. With level 1 approved, level 2 approved and level
            // 3 pending, latest is level 2 and current is level 3.
            var latestApproval = requisition.PurchaseRequisitionApprovalsCollection.Where(o => o.IsApproved || o.IsRejected).OrderByDescending(o => o.Level).FirstOrDefault();
            var currentApproval = requisition.PurchaseRequisitionApprovalsCollection.Where(o => !o.IsApproved && !o.IsRejected).OrderBy(o => o.Level).FirstOrDefault();

            if (latestApproval != null && currentApproval != null && requisition.RequestByUser != null)
            {
                SysaVelUser latestApproverUser = os.GetObjectByKey<SysaVelUser>(latestApproval.ApproverUser.UserId);
                // A pending level may have no approver user yet. The latest-approval lookup
                // above does not guard it.
                SysaVelUser currentApproverUser = os.GetObjectByKey<SysaVelUser>(currentApproval.ApproverUser?.UserId);
                SysaVelUser requestByUser = os.GetObjectByKey<SysaVelUser>(requisition.RequestByUser.UserId);
                if (latestApproverUser != null && !string.IsNullOrEmpty(latestApproverUser.Email) &&
                    currentApproverUser != null && !string.IsNullOrEmpty(currentApproverUser.Email) &&
                    requestByUser != null && !string.IsNullOrEmpty(requestByUser.Email))
                {
                    // The email settings belong to the latest approver, looked up by that user's
                    // Oid; with no such record, or a No answer, nothing is sent.
                    UserEmailSettings emailSetup = os.FindObject<UserEmailSettings>(new BinaryOperator("SystemUserId", latestApproverUser.Oid));

                    if (emailSetup != null && ((ISysaVelApplication)Application).AskConfirmation(message) == ConfirmationResult.Yes)
                    {
                        try
                        {
                            ProgressHelper.UpdateStatus("Email", "Emailing...");
                            Attachment attachment = PrepareReport(os, requisition);

                            // The next approver is mailed only when the latest decision was an
                            // approval. The requestor is mailed in either case, with that decision
                            // passed as the last argument.
                            if (latestApproval.IsApproved) { ProcessApproverEmail(requisition, emailSetup, latestApproverUser.Email, currentApproverUser.Email, attachment); }
                            ProcessRequestorEmail(requisition, emailSetup, latestApproverUser.Email, requestByUser.Email, latestApproverUser.FullName ?? latestApproverUser.UserName, attachment, true, latestApproval.IsApproved);

                            ProgressHelper.CloseStatus();

                            SysaVelMessageBox.Show("Approval email has been sent.");
                        }
                        catch (Exception ex)
                        {
                            ProgressHelper.CloseStatus();

                            SysaVelMessageBox.Show("Fail on send. Please verify the email settings are correct!\n" + ex.ToString());
                        }
                    }
                }
            }
        }

        private void EmailApprovalStatus(IObjectSpace os, PurchaseRequisitions requisition)
        {
            // Only the latest decided row is needed here, since a final requisition has no pending
            // level to notify.
            var latestApproval = requisition.PurchaseRequisitionApprovalsCollection.Where(o => o.IsApproved || o.IsRejected).OrderByDescending(o => o.Level).FirstOrDefault();
            if (latestApproval != null && requisition.RequestByUser != null)
            {
                SysaVelUser latestApproverUser = os.GetObjectByKey<SysaVelUser>(latestApproval.ApproverUser.UserId);
                SysaVelUser requestUser = os.GetObjectByKey<SysaVelUser>(requisition.RequestByUser.UserId);
                if (latestApproverUser != null && !string.IsNullOrEmpty(latestApproverUser.Email) &&
                    requestUser != null && !string.IsNullOrEmpty(requestUser.Email))
                {
                    // Settings again belong to the latest approver; if none exist, no status mail
                    // is sent.
                    UserEmailSettings emailSetup = os.FindObject<UserEmailSettings>(new BinaryOperator("SystemUserId", latestApproverUser.Oid));

                    if (emailSetup != null && ((ISysaVelApplication)Application).AskConfirmation(message) == ConfirmationResult.Yes)
                    {
                        try
                        {
                            ProgressHelper.UpdateStatus("Email", "Emailing...");
                            Attachment attachment = PrepareReport(os, requisition);
                            // The approved flag comes from the requisition itself rather than from
                            // the latest row, so it reflects the final outcome.
                            ProcessRequestorEmail(requisition, emailSetup, latestApproverUser.Email, requestUser.Email, latestApproverUser.FullName ?? latestApproverUser.UserName, attachment, true, requisition.IsApproved);

                            ProgressHelper.CloseStatus();

                            SysaVelMessageBox.Show("Approval email has been sent.");
                        }
                        catch (Exception ex)
                        {
                            ProgressHelper.CloseStatus();

                            SysaVelMessageBox.Show("Fail on send. Please verify the email settings are correct!\n" + ex.ToString());
                        }
                    }
                }
            }
        }

        private void EmailToLevel1(IObjectSpace os, PurchaseRequisitions requisition)
        {
            // The lowest-level undecided row is the first approver; if every row is already
            // decided, nothing is sent.
            var currentApproval = requisition.PurchaseRequisitionApprovalsCollection.Where(o => !o.IsApproved && !o.IsRejected).OrderBy(o => o.Level).FirstOrDefault();
            if (currentApproval != null && requisition.RequestByUser != null)
            {
                SysaVelUser currentApproverUser = os.GetObjectByKey<SysaVelUser>(currentApproval.ApproverUser?.UserId);
                SysaVelUser currentUser = os.GetObjectByKey<SysaVelUser>(requisition.RequestByUser.UserId);
                if (currentApproverUser != null && !string.IsNullOrEmpty(currentApproverUser.Email) &&
                    currentUser != null && !string.IsNullOrEmpty(currentUser.Email))
                {
                    // On this path the email settings are those of the requesting user, not the
                    // approver.
                    UserEmailSettings emailSetup = os.FindObject<UserEmailSettings>(new BinaryOperator("SystemUserId", currentUser.Oid));

                    if (emailSetup != null && ((ISysaVelApplication)Application).AskConfirmation(message) == ConfirmationResult.Yes)
                    {
                        try
                        {
                            ProgressHelper.UpdateStatus("Email", "Emailing...");
                            Attachment attachment = PrepareReport(os, requisition);

                            ProcessApproverEmail(requisition, emailSetup, currentUser.Email, currentApproverUser.Email, attachment);
                            // The requesting user's address is passed twice. The requestor mail is
                            // sent with both trailing flags false, unlike the approval-status
                            // paths.
                            ProcessRequestorEmail(requisition, emailSetup, currentUser.Email, currentUser.Email, currentApproverUser.FullName ?? currentApproverUser.UserName, attachment, false, false);

                            ProgressHelper.CloseStatus();

                            SysaVelMessageBox.Show("Approval email has been sent.");
                        }
                        catch (Exception ex)
                        {
                            ProgressHelper.CloseStatus();

                            SysaVelMessageBox.Show("Fail on send. Please verify the email settings are correct!\n" + ex.ToString());
                        }
                    }
                }
            }
        }
    }
}
