/*
 * Windows application class that also serves as ISysaVelApplication. Confirmations go through
 * SysaVelMessageBox with Yes and No buttons. Resize sets a form's size and can centre it on its
 * screen's working area. Each construction replaces the static Instance.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using PelriNo.Sys.Interfaces;

namespace SYSAVEL.ERP.Win
{
    public class SysaVelWinApplication : WinApplication, ISysaVelApplication
    {
        // The last one created.
        public static SysaVelWinApplication Instance { get; private set; }

        public SysaVelWinApplication() { Instance = this; }

        /// <summary>
        /// Any answer other than Yes, closing the box included, gives No.
        /// </summary>
        public ConfirmationResult AskConfirmation(string message)
            => SysaVelMessageBox.Show(message, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes
                ? ConfirmationResult.Yes : ConfirmationResult.No;

        public void Resize(object template, int width, int height, bool center)
        {
            // Templates that are not forms are ignored.
            if (!(template is Form form))
                return;
            form.Size = new Size(width, height);
            Rectangle area = Screen.FromControl(form).WorkingArea;
            // E.g. an 800 x 600 form on a 1920 x 1040 working area at the origin is placed at
            // (560, 220).
            if (center)
                form.Location = new Point(area.Left + (area.Width - width) / 2, area.Top + (area.Height - height) / 2);
        }
    }
}
