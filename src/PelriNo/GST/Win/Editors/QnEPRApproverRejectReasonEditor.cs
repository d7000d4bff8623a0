/*
 * Provides a string property editor built on a DevExpress ButtonEdit. CreateControlCore builds the
 * standalone control with a close-styled button. The repository item, used for in-grid editing,
 * hides the text box so that only the buttons show.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace PelriNo.GST.Win.Editors
{

    [PropertyEditor(typeof(string), "QnEPRApproverRejectReasonEditor", false)]
    public class QnEPRApproverRejectReasonEditor : DXPropertyEditor
    {
        public QnEPRApproverRejectReasonEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            ButtonEdit buttonEdit = new ButtonEdit();
            // A new ButtonEdit starts with one default button, so index 0 exists and can be given
            // the predefined Close look.
            buttonEdit.Properties.Buttons[0].Kind = ButtonPredefines.Close;
            return buttonEdit;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemButtonEdit();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            RepositoryItemButtonEdit riBtnEdit = (RepositoryItemButtonEdit)item;
            riBtnEdit.TextEditStyle = TextEditStyles.HideTextEditor;
            base.SetupRepositoryItem(item);
        }          
    }
}
