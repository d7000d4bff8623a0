using System;
using PelriNo.BO;
using PelriNo.Common.Filtering;

namespace PelriNo.Helpers
{
    // A new LookUpField per call, so callers may change their copy. Each takes the row's Id and lists its code.
    public static class LookUpFieldHelper
    {
        public static LookUpField GetLookUpFieldInfo(TableType tableType)
        {
            switch (tableType)
            {
                case TableType.Project: return Create("ProjectCode, Description From Projects", "ProjectCode");
                case TableType.Purchaser: return Create("StaffCode, Name From Purchasers", "StaffCode");
                case TableType.Creditor: return Create("CompanyCode, CompanyName From VW_Creditors", "CompanyCode");
                case TableType.Area: return Create("AreaCode, Description, IsActive, AreaType From Areas", "AreaCode");
                case TableType.Category: return Create("CategoryCode, Description From Categories", "CategoryCode");
            }
            throw new ArgumentOutOfRangeException("tableType");
        }

        public static LookUpField APControlAccountLookUp => Create("GLAccountCode, Description From GLAccounts Where AccountType = 'APControl'", "GLAccountCode");

        static LookUpField Create(string columnsAndTable, string code) => new LookUpField("Id", code, code) { LookupSql = "Select Id, " + columnsAndTable };
    }
}
