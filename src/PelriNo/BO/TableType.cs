/*
 * Member order matters: LookUpFieldHelper picks its source text by each member's number.
 */
namespace PelriNo.BO
{
    public enum TableType { Project, Purchaser, Creditor, Area, Category }
}
