/*
 * Loads all landing cost settings when a list view activates. After the view's controls are
 * created it calls the subclass once each for CostA, CostB, CostC and CostD to set that field's
 * visibility; the loaded settings are in _LandingCostSettings.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Controllers
{
    public abstract class LandingCostListViewController : ViewController<ListView>
    {
        protected IList<LandingCostSettings> _LandingCostSettings;

        protected override void OnActivated()
        {
            base.OnActivated();
            _LandingCostSettings = ObjectSpace.GetObjects<LandingCostSettings>().ToList();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            foreach (char c in "ABCD")
                SetLandingCostVisibility("Cost" + c);
        }

        protected abstract void SetLandingCostVisibility(string fieldname);
    }
}
