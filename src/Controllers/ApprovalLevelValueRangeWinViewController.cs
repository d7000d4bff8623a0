/*
 * Overrides the base controller's SetRange so that a SpinEdit editor gets the bounds 1 to 30 and a
 * TextChanged handler that clamps any value outside them. Editors whose control is not a SpinEdit
 * are left unchanged.
 */
namespace PelriNo.Purchase.Controllers
{
    using System;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.XtraEditors;

    public class ApprovalLevelValueRangeWinViewController : ApprovalLevelValueRangeViewController
    {
        protected override void SetRange(PropertyEditor editor)
        {
            if (editor.Control is SpinEdit)
            {
                SpinEdit spinEditor = (SpinEdit)editor.Control;
                spinEditor.Properties.MinValue = 1;
                spinEditor.Properties.MaxValue = 30;

                if (spinEditor.Properties.MinValue != 0 || spinEditor.Properties.MaxValue != 0)
                    spinEditor.TextChanged += spinEdit_TextChanged;
            }
        }

        /// <summary>
        /// Pulls a value typed outside the editor's bounds back to the nearest bound, so typing 45
        /// gives 30 and typing 0 gives 1. Refresh redraws the editor so the corrected value shows
        /// at once.
        /// </summary>
        private void spinEdit_TextChanged(object sender, EventArgs e)
        {
            SpinEdit sp = (SpinEdit)sender;
            if (sp.Value < sp.Properties.MinValue)
            {
                sp.Value = sp.Properties.MinValue;
                sp.Refresh();
            }
            if (sp.Value > sp.Properties.MaxValue)
            {
                sp.Value = sp.Properties.MaxValue;
                sp.Refresh();
            }
        }
    }
}
