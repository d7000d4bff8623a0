/*
 * Win override of the landing cost list view controller that applies landing cost visibility to
 * grid columns. The base controller calls SetLandingCostVisibility and supplies
 * _LandingCostSettings. Each column is shown only when the landing cost module is enabled globally
 * and the setting whose ApplyTo matches the column name is enabled.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid.Columns;

namespace PelriNo.Purchase.Win.Controllers
{
    public class WinLandingCostViewController : Purchase.Controllers.LandingCostListViewController
    {

        public WinLandingCostViewController()
            : base()
        {
        }

        /// <summary>
        /// Apply visibility on the list view control, call by base.
        /// </summary>
        /// <param name="fieldname"></param>
        protected override void SetLandingCostVisibility(string fieldname)
        {
            // Casts the editor with as but uses it without a null check, so the view is expected
            // to be a grid list. Columns[fieldname] returns null when no column has that field
            // name.
            GridListEditor le = (View.Editor as GridListEditor);
            GridColumn gc = le.GridView.Columns[fieldname];
            //If not LandingCostListView. return
            if (gc == null)
                return;

            bool IsLandingCostModuleEnabled = PelriNo.Sys.SysaVelModuleHelper.IsModuleEnabled(PelriNo.Sys.ModuleValue2.LandingCost, SYSAVEL.ERP.Sys.Plugin.Base.ModuleType.Global);
            PelriNo.BO.Purchase.LandingCostSettings _Setting = _LandingCostSettings.Where(o => o.ApplyTo == fieldname).FirstOrDefault();
            // A column with no matching setting keeps its current visibility. For example, a
            // setting for "CostC" that is enabled while the module is disabled hides the CostC
            // column.
            if (_Setting != null)
                gc.Visible =  IsLandingCostModuleEnabled && _Setting.IsEnabled;

        }

    }
}
