/*
 * Shows a small topmost status window that is reused across calls until it is closed. UpdateStatus
 * creates the window when there is none or the old one was disposed, then sets its caption and
 * label. CloseStatus closes it, so the next update builds a new one.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelriNo.Base.Win.Helpers
{
    public static class ProgressHelper
    {
        static Form _Form;

        public static void UpdateStatus(string caption, string text)
        {
            if (_Form == null || _Form.IsDisposed)
            {
                _Form = new Form { Name = "ProgressStatus", FormBorderStyle = FormBorderStyle.FixedToolWindow, ControlBox = false, ShowInTaskbar = false,
                    StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(300, 60), TopMost = true };
                _Form.Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                _Form.Show();
            }
            _Form.Text = caption;
            _Form.Controls[0].Text = text;
            // Repaints at once, so the new text shows even while the caller keeps the UI thread
            // busy.
            _Form.Refresh();
        }

        public static void CloseStatus()
        {
            _Form?.Close();
            _Form = null;
        }
    }
}
