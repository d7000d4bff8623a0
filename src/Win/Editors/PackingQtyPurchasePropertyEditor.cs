/*
 * Decimal property editor for packing quantities on purchase documents. It gets its number of
 * decimal places from the system setting "PackingQtyDecimalPointInPurchase". XAF calls Setup to
 * pass in the object space, and SetupRepositoryItem then reads the setting through that object
 * space's XPO session. The result drives the numeric mask and display format. Zero values are
 * shown blank and cleared when the field receives focus.
 */
using System;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;


namespace PelriNo.Purchase.Win.Editors {
    [PropertyEditor(typeof(decimal), "PackingQtyPurchasePropertyEditor", false)]
    public class PackingQtyPurchasePropertyEditor : DecimalPropertyEditor, IComplexViewItem
    {
        /// <summary>
        /// Assigned in Setup and read in SetupRepositoryItem, so the session lookup depends on
        /// Setup having run first.
        /// </summary>
        private IObjectSpace _objectSpace;

        public PackingQtyPurchasePropertyEditor(System.Type objectType, IModelMemberViewItem model)
            : base(objectType, model) {
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application) {
            _objectSpace = objectSpace;
        }

        protected override void SetupRepositoryItem(DevExpress.XtraEditors.Repository.RepositoryItem item) {
            base.SetupRepositoryItem(item);

            RepositoryItemTextEdit repositoryItem = (RepositoryItemTextEdit)item;

            // Stays 0 when ObjectTypeInfo is null, giving the mask "N0" and whole-number display.
            int decimalPlaces = 0;

            if (ObjectTypeInfo != null) {
                // The cast requires an XPO object space; when the setting is missing,
                // GetSystemData returns the default 0.
                DevExpress.Xpo.Session session = ((DevExpress.ExpressApp.Xpo.XPObjectSpace)_objectSpace).Session;
                decimalPlaces = PelriNo.BO.Maint.SystemData.GetSystemData<int>(session, "PackingQtyDecimalPointInPurchase", 0);

            };

            // On focus, clears a field that shows zero in the setting's decimal places so typing
            // starts from empty.
            repositoryItem.Enter += delegate(object sender, EventArgs e) {
                TextEdit edit = (TextEdit)sender;
                // Clears the text only when it equals zero formatted with the same places, for
                // example "0.0" for 1 place. Any other value is left as typed.
                if (edit == null || edit.Text != 0m.ToString("N" + decimalPlaces))
                    return;
                edit.Text = "";
            };


            repositoryItem.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            // With 2 places the mask is "N2" and the display format is "{0:N2}", so 12 shows as
            // 12.00 in an English culture.
            repositoryItem.Mask.EditMask = string.Format("N{0}", decimalPlaces);
            repositoryItem.Mask.UseMaskAsDisplayFormat = true;
            repositoryItem.DisplayFormat.FormatType = FormatType.Numeric;
            repositoryItem.DisplayFormat.FormatString = string.Format("{{0:N{0}}}", decimalPlaces);

            //////workaound for devexpress bug -not displaying the edit mask properly
            repositoryItem.CustomDisplayText += delegate(object s, CustomDisplayTextEventArgs e) {
                // Shows a stored decimal zero as empty text, in line with the Enter handler that
                // clears a zero on focus.
                if (Object.Equals(e.Value, 0m))
                    e.DisplayText = String.Empty;
            };

        }

    }

}
