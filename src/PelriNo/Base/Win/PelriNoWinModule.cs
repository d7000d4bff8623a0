using System.Linq;
using DevExpress.ExpressApp;
using PelriNo.Sys;

namespace PelriNo.Base.Win
{
    public sealed class PelriNoWinModule : ModuleBase
    {
        // Each type marked [SysaVelModule] becomes the navigation item "Type_ListView"; its module handles it.
        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            application.NavigationItems.AddRange(application.Modules.Select(o => o.GetType().Assembly).Distinct().SelectMany(o => o.GetTypes())
                .Where(o => o.IsDefined(typeof(SysaVelModuleAttribute), false)).Select(o => o.Name + "_ListView").Except(application.NavigationItems).ToList());
        }
    }
}
