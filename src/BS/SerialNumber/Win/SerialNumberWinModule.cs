/*
 * Empty XAF module with no types, settings or behaviour of its own.
 */
using DevExpress.ExpressApp;

namespace BS.SerialNumber.Win
{
    public sealed class SerialNumberWinModule : ModuleBase { }
}
