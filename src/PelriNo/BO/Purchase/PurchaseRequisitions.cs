/*
 * A requisition, the first document in the purchase chain, and its approval rows. Its approval
 * state is derived from the rows each time it is read, and nothing about approval is stored on the
 * requisition itself. Each approval row also exposes its own id and its approver's user id through
 * IBillingApprovalProcess.
 */
using System;
using System.Linq;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using PelriNo.BO.AP;
using PelriNo.Security.BO;
using PelriNo.Sys.Interfaces;

namespace PelriNo.BO.Purchase
{
    public class PurchaseRequisitions : SysaVelBaseObject, IPurchaseDocument
    {
        public PurchaseRequisitions(Session session) : base(session) { }

        public string PurchaseRequisitionCode { get => Get<string>(); set => Set(value); }
        public DateTime PurchaseRequisitionDate { get => Get<DateTime>(); set => Set(value); }
        public Creditors Supplier { get => Get<Creditors>(); set => Set(value); }
        public SysaVelUser RequestByUser { get => Get<SysaVelUser>(); set => Set(value); }
        public bool IsClosed { get => Get<bool>(); set => Set(value); }
        [Association("PurchaseRequisitions-Approvals")]
        public XPCollection<PurchaseRequisitionApprovals> PurchaseRequisitionApprovalsCollection => Items<PurchaseRequisitionApprovals>();
        /// <summary>
        /// True as soon as any one row is approved.
        /// </summary>
        public bool HasApproved => PurchaseRequisitionApprovalsCollection.Any(o => o.IsApproved);
        /// <summary>
        /// The Count check is needed because All is true on an empty collection. With no rows the
        /// requisition is not approved; with three rows, all three must be approved.
        /// </summary>
        public bool IsApproved => PurchaseRequisitionApprovalsCollection.Count > 0 && PurchaseRequisitionApprovalsCollection.All(o => o.IsApproved);
        /// <summary>
        /// A single rejected row marks the whole requisition as rejected.
        /// </summary>
        public bool IsRejected => PurchaseRequisitionApprovalsCollection.Any(o => o.IsRejected);
        [Association("PurchaseRequisitions-DepositItems")]
        public XPCollection<APDepositItems> DepositItems => Items<APDepositItems>();
        IPurchaseDocument IPurchaseDocument.Source => null;
    }

    public class PurchaseRequisitionApprovals : SysaVelBaseObject, IBillingApprovalProcess
    {
        public PurchaseRequisitionApprovals(Session session) : base(session) { }

        [Association("PurchaseRequisitions-Approvals")]
        public PurchaseRequisitions PurchaseRequisition { get => Get<PurchaseRequisitions>(); set => Set(value); }
        public int Level { get => Get<int>(); set => Set(value); }
        public SysaVelUser ApproverUser { get => Get<SysaVelUser>(); set => Set(value); }
        public bool IsApproved { get => Get<bool>(); set => Set(value); }
        public bool IsRejected { get => Get<bool>(); set => Set(value); }
        [EditorAlias("QnEPRApproverRejectReasonEditor")]
        public string RejectedReason { get => Get<string>(); set => Set(value); }
        Guid IBillingApprovalProcess.Id => Oid;
        /// <summary>
        /// A row with no approver user gives Guid.Empty.
        /// </summary>
        Guid IBillingApprovalProcess.ApproverUserId => ApproverUser?.UserId ?? Guid.Empty;
    }
}
