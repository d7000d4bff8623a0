using SYSAVEL.ERP.Sys.Plugin.Base;

namespace PelriNo.Sys
{
    public enum ModuleValue { PurchaseWin }

    public enum ModuleValue2 { LandingCost }

    public sealed class SysaVelModuleAttribute : System.Attribute
    {
        public SysaVelModuleAttribute(ModuleValue module) { }
    }

    public static class SysaVelModuleHelper
    {
        // The licence that enables a licensed module is not part of this program: none is enabled.
        public static bool IsModuleEnabled(ModuleValue2 module, ModuleType type) => false;
    }
}
