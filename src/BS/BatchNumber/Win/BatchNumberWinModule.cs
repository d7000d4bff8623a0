/*
 * Empty XAF module with no types, settings or behaviour of its own.
 */
using DevExpress.ExpressApp;

namespace BS.BatchNumber.Win
{
    public sealed class BatchNumberWinModule : ModuleBase { }
}
