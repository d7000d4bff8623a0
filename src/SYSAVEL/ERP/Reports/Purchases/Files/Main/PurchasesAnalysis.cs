namespace SYSAVEL.ERP.Reports.Purchases.Files.Main
{
    // The purchase analysis reports; the module only registers them as secured types.
    public class _6_MonthPurchasesAnalysis { }

    public class _12_MonthPurchasesAnalysis { }
}
