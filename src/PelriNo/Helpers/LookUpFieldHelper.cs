/*
 * Builds lookup descriptions from SQL source text chosen by TableType, plus one more for AP
 * control accounts.
 */
using PelriNo.BO;
using PelriNo.Common.Filtering;

namespace PelriNo.Helpers
{
    // A new LookUpField per call: callers change their copy.
    public static class LookUpFieldHelper
    {
        // By TableType.
        static readonly string[] Sources = { "ProjectCode, Description From Projects", "StaffCode, Name From Purchasers", "CompanyCode, CompanyName From VW_Creditors",
            "AreaCode, Description, IsActive, AreaType From Areas", "CategoryCode, Description From Categories" };

        /// <summary>
        /// A TableType value outside the five members throws IndexOutOfRangeException.
        /// </summary>
        public static LookUpField GetLookUpFieldInfo(TableType tableType) => Create(Sources[(int)tableType]);

        public static LookUpField APControlAccountLookUp => Create("GLAccountCode, Description From GLAccounts Where AccountType = 'APControl'");

        static LookUpField Create(string source)
        {
            // The text before the first comma becomes both the display and the sort field:
            // "ProjectCode, Description From Projects" gives ProjectCode and the query "Select Id,
            // ProjectCode, Description From Projects".
            string code = source.Remove(source.IndexOf(','));
            return new LookUpField("Id", code, code) { LookupSql = "Select Id, " + source };
        }
    }
}
