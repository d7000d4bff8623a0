using DevExpress.XtraGrid;

namespace PelriNo.Base.Win.Controls
{
    /// <summary>
    /// Adds no members; it behaves exactly as GridControl.
    /// </summary>
    public class SysaVelGridControl : GridControl
    {
    }
}
