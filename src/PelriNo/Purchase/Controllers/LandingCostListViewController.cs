using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using PelriNo.BO.Purchase;

namespace PelriNo.Purchase.Controllers
{
    // Loads the landing cost settings and lets the platform show or hide the CostA..CostD columns;
    // lists without those columns are left alone by the platform's override.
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
            foreach (string field in new[] { "CostA", "CostB", "CostC", "CostD" })
                SetLandingCostVisibility(field);
        }

        protected abstract void SetLandingCostVisibility(string fieldname);
    }
}
