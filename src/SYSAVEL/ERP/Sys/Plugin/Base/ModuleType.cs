/*
 * Declares the module-type enum, whose only value, Global, is passed to
 * SysaVelModuleHelper.IsModuleEnabled.
 */
namespace SYSAVEL.ERP.Sys.Plugin.Base
{
    public enum ModuleType { Global }
}
