using System;
using System.Linq;
using DevExpress.ExpressApp;
using PelriNo.Sys;

namespace PelriNo.Base.Win
{
    public sealed class PelriNoWinModule : ModuleBase
    {
        // Each type marked [SysaVelModule] in the application's modules' assemblies becomes the navigation
        // item "Type_ListView"; the module owning the type handles that shortcut.
        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            foreach (Type type in application.Modules.Select(o => o.GetType().Assembly).Distinct().SelectMany(o => o.GetTypes())
                .Where(o => o.IsDefined(typeof(SysaVelModuleAttribute), false)))
                if (!application.NavigationItems.Contains(type.Name + "_ListView"))
                    application.NavigationItems.Add(type.Name + "_ListView");
        }
    }
}
