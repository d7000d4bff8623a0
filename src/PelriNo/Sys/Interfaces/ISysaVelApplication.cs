/*
 * Declares the contracts for asking the user to confirm, resizing a window template, and reading
 * an approval step's id, approver and rejection reason.
 */
using System;
using DevExpress.ExpressApp;

namespace PelriNo.Sys.Interfaces
{
    public interface ISysaVelApplication
    {
        ConfirmationResult AskConfirmation(string message);
        void Resize(object template, int width, int height, bool center);
    }

    public interface IBillingApprovalProcess
    {
        Guid Id { get; }
        Guid ApproverUserId { get; }
        string RejectedReason { get; }
    }
}
