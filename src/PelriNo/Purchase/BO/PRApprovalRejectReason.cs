/*
 * Holds a rejection reason typed in a dialog, together with the approval row's id and the
 * approver's user id; GetInstance creates it with all three.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using PelriNo.BO;

namespace PelriNo.Purchase.BO
{
    // Never saved: the dialog copies Reason onto the approval row.
    [NonPersistent]
    public class PRApprovalRejectReason : SysaVelBaseObject
    {
        public PRApprovalRejectReason(Session session) : base(session) { }

        public static PRApprovalRejectReason GetInstance(Session session, Guid id, Guid approverUserId, string reason)
            => new PRApprovalRejectReason(session) { ApprovalId = id, ApproverUserId = approverUserId, Reason = reason };

        /// <summary>
        /// The two ids are plain properties, hidden from the form, and raise no change
        /// notification; only Reason goes through the base store.
        /// </summary>
        [Browsable(false)]
        public Guid ApprovalId { get; set; }
        [Browsable(false)]
        public Guid ApproverUserId { get; set; }
        public string Reason { get => Get<string>(); set => Set(value); }
    }
}
