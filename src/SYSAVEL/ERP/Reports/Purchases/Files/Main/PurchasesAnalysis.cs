/*
 * Declares two empty classes with no members or behaviour.
 */
namespace SYSAVEL.ERP.Reports.Purchases.Files.Main
{
    public class _6_MonthPurchasesAnalysis { }
    public class _12_MonthPurchasesAnalysis { }
}
