/*
 * Lets users edit the rejection reason of an approval row from a grid list view of
 * IBillingApprovalProcess objects. Once the grid exists, the button of the RejectedReason column's
 * button editor is wired to Button_Click. That handler builds a PRApprovalRejectReason in a new
 * object space and shows it in a modal dialog, which is resized when its window template appears.
 * On accept, the edited Reason is written back to the current row's RejectedReason member. The
 * reason object is kept in a field between the click and the accept handler.
 */
namespace PelriNo.Purchase.Controllers
{
    using System;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.DC;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.SystemModule;
    using DevExpress.ExpressApp.Win.Editors;
    using DevExpress.ExpressApp.Xpo;
    using DevExpress.Xpo;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using PelriNo.BO.UserSetting;
    using PelriNo.Helpers;
    using PelriNo.Purchase.BO;
    using PelriNo.Sys.Interfaces;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.Data.Filtering;

    public class PRApproverRejectReasonController : ViewController<DevExpress.ExpressApp.ListView>
    {
        /// <summary>
        /// Holds the reason object of the dialog opened most recently; each button click replaces
        /// it, and dialogController_Accepting reads it.
        /// </summary>
        private PRApprovalRejectReason _PRApprovalRejectReason;

        public PRApproverRejectReasonController() : base()
        {
            this.TargetObjectType = typeof(IBillingApprovalProcess);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();           
            GridListEditor editor = View.Editor as GridListEditor;
                // A list editor that is not a GridListEditor yields null here and nothing is
                // wired. If the grid control does not exist yet, subscribing waits for
                // ControlsCreated so that GridView is available.
                if (editor != null)
                {
                    if (editor.Control != null)
                    {
                        SubscribeEvents(editor.GridView);
                    }
                    else
                        editor.ControlsCreated += (o, e) =>{SubscribeEvents(editor.GridView);};
                }
        }

        private void SubscribeEvents(GridView xafGridView)
        {
            // The column is looked up by its field name; if it is absent or its editor is not a
            // button edit, no click handler is attached.
            var column = xafGridView.Columns["RejectedReason"];
            if (column != null)
            {
                var edit = column.ColumnEdit as RepositoryItemButtonEdit;
                if (edit != null)
                {
                    edit.ButtonClick += Button_Click;
                }
            }
        }

        private void Button_Click(object sender, ButtonPressedEventArgs e)
        {
            IBillingApprovalProcess pr = View.CurrentObject as IBillingApprovalProcess;

            // The reason object lives in its own object space, apart from the list view's objects,
            // so editing it in the dialog does not touch the row until Accepting copies the value.
            XPObjectSpace objectspace = (XPObjectSpace)Application.CreateObjectSpace();
            ShowViewParameters svp = new ShowViewParameters();

            // The row's Id, approver user id and current reason seed the dialog object, so the
            // dialog opens showing the existing reason.
            _PRApprovalRejectReason = PRApprovalRejectReason.GetInstance(objectspace.Session, pr.Id, pr.ApproverUserId, pr.RejectedReason);
            svp.CreatedView = Application.CreateDetailView(objectspace, _PRApprovalRejectReason, true);

            svp.TargetWindow = TargetWindow.NewModalWindow;
            DialogController dialogController = Application.CreateController<DialogController>();
            
            // With saving on accept turned off, the dialog's object space is not committed; the
            // only effect of accepting is the copy made in dialogController_Accepting.
            dialogController.SaveOnAccept = false;
            dialogController.Accepting += new EventHandler<DialogControllerAcceptingEventArgs>(dialogController_Accepting);
            dialogController.WindowTemplateChanged += dialogController_WindowTemplateChanged;
            svp.Controllers.Add(dialogController);

            // The handler that resizes the window runs once the dialog's window template exists.
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
        }

        private void dialogController_WindowTemplateChanged(object sender, EventArgs e)
        {
            ISysaVelApplication app = Application as ISysaVelApplication;
            if (app != null)
            {
                DialogController dc = (DialogController)sender;
                app.Resize(dc.Window.Template, 800, 600, true);
            }
        }

        private void dialogController_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            // The new reason is set on the row through the view's type info by member name; if the
            // type has no RejectedReason member, nothing is written. The change is made in the
            // list view's object space and is not saved here.
            string newValue = _PRApprovalRejectReason.Reason;
            IBillingApprovalProcess pr = View.CurrentObject as IBillingApprovalProcess;
            

            ITypeInfo objType = View.ObjectTypeInfo;
            IMemberInfo member = objType.FindMember("RejectedReason");
            if (member != null)
            {
                member.SetValue(pr, newValue);
            }
        }
    }

}
