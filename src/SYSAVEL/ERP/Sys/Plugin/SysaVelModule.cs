/*
 * Declares a plugin-module enum with one member, Purchase.
 */
namespace SYSAVEL.ERP.Sys.Plugin
{
    public enum SysaVelModule
    {
        Purchase
    }
}
