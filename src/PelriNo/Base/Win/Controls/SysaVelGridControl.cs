using DevExpress.XtraGrid;

namespace PelriNo.Base.Win.Controls
{
    /// <summary>
    /// The ERP's grid control; its screens pair it with a SysaVelGridView.
    /// </summary>
    public class SysaVelGridControl : GridControl
    {
    }
}
