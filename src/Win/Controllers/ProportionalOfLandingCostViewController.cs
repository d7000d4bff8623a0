/*
 * Detail-view controller for proportional landing cost objects that captions and shows or hides
 * the four landing cost fields and their Proportional companions. OnActivated loads every landing
 * cost setting from the object space. OnViewControlsCreated then applies SetLandingCostVisibility
 * to CostA through CostD, which needs both the loaded settings and the created layout control. A
 * field is shown only when the landing cost module is enabled globally and its own setting is
 * enabled.
 */
using System.Collections.Generic;
using System.Linq;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Win.Editors;

using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;


namespace PelriNo.Purchase.Win.Controllers {
    //DeActivated on 23-09-19.  
    internal class ProportionalOfLandingCostViewController : ViewController<DevExpress.ExpressApp.DetailView> {

        /// <summary>
        /// Filled in OnActivated and read by SetLandingCostVisibility, so visibility can only be
        /// applied after activation.
        /// </summary>
        IList<PelriNo.BO.Purchase.LandingCostSettings> _LandingCostSettings;


        public ProportionalOfLandingCostViewController()
            : base() {

            // Target required Views (view's type) for the Controller.
            TargetObjectType = typeof(PelriNo.Purchase.BO.ProportionalOfLandingCost);

        }

        protected override void OnActivated() {
            base.OnActivated();
            _LandingCostSettings = ObjectSpace.GetObjects<PelriNo.BO.Purchase.LandingCostSettings>().ToList();

        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            SetLandingCostVisibility("CostA");
            SetLandingCostVisibility("CostB");
            SetLandingCostVisibility("CostC");
            SetLandingCostVisibility("CostD");
            // Turns off layout customization after visibility is applied, so the user cannot
            // restore hidden items through the customization form.
            View.LayoutManager.CustomizationEnabled = false;
        }

        private void SetLandingCostVisibility(string fieldname) {
            // Computed on each call, so the global module check runs once for each of the four
            // fields.
            bool IsLandingCostModuleEnabled = PelriNo.Sys.SysaVelModuleHelper.IsModuleEnabled(PelriNo.Sys.ModuleValue2.LandingCost, SYSAVEL.ERP.Sys.Plugin.Base.ModuleType.Global);
            // The setting is matched on ApplyTo equal to the property name. If no setting matches,
            // neither the field nor its companion is changed and both keep their default layout
            // state.
            PelriNo.BO.Purchase.LandingCostSettings _Setting = _LandingCostSettings.Where(o => o.ApplyTo == fieldname).FirstOrDefault();

            WinPropertyEditor control = (View.FindItem(fieldname) as WinPropertyEditor);
            if (control != null && control.Control != null && _Setting != null) {
                // Falls back to ApplyTo when Description is null or empty; for example, ApplyTo
                // "CostA" with an empty Description gives the caption "CostA". The layout item's
                // Text is set too, because the label shown in the form comes from that layout
                // item.
                control.Caption = (string.IsNullOrEmpty(_Setting.Description)) ? _Setting.ApplyTo : _Setting.Description;

                ((LayoutControl)View.Control).GetItemByControl(control.Control).Text = control.Caption;
                if (IsLandingCostModuleEnabled && _Setting.IsEnabled)
                    ((LayoutControl)View.Control).GetItemByControl(control.Control).Visibility = LayoutVisibility.Always;
                else
                    ((LayoutControl)View.Control).GetItemByControl(control.Control).Visibility = LayoutVisibility.Never;

            }

            // The companion property name is the field name with "Proportional" appended, so
            // "CostB" becomes "CostBProportional". It follows the same visibility rule but keeps
            // its own caption.
            WinPropertyEditor fieldItem = (View.FindItem(fieldname + "Proportional") as WinPropertyEditor);
            if (fieldItem != null && fieldItem.Control != null && _Setting != null)
            {
                if (IsLandingCostModuleEnabled && _Setting.IsEnabled) 
                    ((LayoutControl)View.Control).GetItemByControl(fieldItem.Control).Visibility = LayoutVisibility.Always;
                else
                    ((LayoutControl)View.Control).GetItemByControl(fieldItem.Control).Visibility = LayoutVisibility.Never;
            }
        }

        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

    }
}
