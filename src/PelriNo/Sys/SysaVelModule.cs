using System;
using SYSAVEL.ERP.Sys.Plugin.Base;

namespace PelriNo.Sys
{
    public enum ModuleValue { PurchaseWin }

    public enum ModuleValue2 { LandingCost }

    // PelriNoWinModule makes each marked type a navigation item.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SysaVelModuleAttribute : Attribute
    {
        public SysaVelModuleAttribute(ModuleValue module) { Module = module; }
        public ModuleValue Module { get; }
    }

    public static class SysaVelModuleHelper
    {
        // The licence that enables a licensed module is not part of this program: none is enabled.
        public static bool IsModuleEnabled(ModuleValue2 module, ModuleType type) => false;
    }
}
