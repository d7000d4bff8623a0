/*
 * A modal message box sized to its text. The label is measured with word wrap at 420 pixels, and
 * buttons of 75 by 23 are laid out right-aligned in one row below it. The form takes the wider of
 * the label and the button row. The button set comes from Answers by the MessageBoxButtons value,
 * and each button's name parses to the DialogResult it returns; Show builds the box, runs it
 * modally and disposes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SYSAVEL.ERP.Win
{
    // Buttons are named after their DialogResult.
    public class SysaVelMessageBox : Form
    {
        // The answers of MessageBoxButtons OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel.
        static readonly string[] Answers = { "OK", "OK Cancel", "Abort Retry Ignore", "Yes No Cancel", "Yes No", "Retry Cancel" };

        SysaVelMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            var label = new Label { Name = "Message", Text = text, Location = new Point(12, 12) };
            // The text's size wrapped at 420 px (Mono's PreferredSize counts one line).
            label.Size = TextRenderer.MeasureText(text, label.Font, new Size(420, int.MaxValue), TextFormatFlags.WordBreak);
            Controls.Add(label);
            // E.g. YesNoCancel (3) gives Yes, No, Cancel.
            string[] answers = Answers[(int)buttons].Split(' ');
            int top = label.Height + 24, n = answers.Length;
            // E.g. three buttons need 3 * 81 + 12 = 255 px, so a 100 px label still gets a client
            // 255 wide; the height is the label plus 24 above the buttons plus 35.
            ClientSize = new Size(Math.Max(label.Width + 24, n * 81 + 12), top + 35);
            for (int i = 0; i < n; i++)
            {
                // Button i sits (n - i) * 81 from the right edge, leaving 6 px after the last;
                // with two buttons they start at width - 162 and width - 81.
                var button = new Button { Name = answers[i], Text = answers[i], Size = new Size(75, 23), Location = new Point(ClientSize.Width - (n - i) * 81, top),
                    DialogResult = (DialogResult)Enum.Parse(typeof(DialogResult), answers[i]) };
                // A default past the last button falls back to the last one, e.g. Button3 with
                // OKCancel makes Cancel the accept button.
                Controls.Add(button);
                // Button1, Button2, Button3 are 0, 256, 512.
                if (i == Math.Min((int)defaultButton >> 8, n - 1))
                    ActiveControl = (Control)(AcceptButton = button);
            }
        }

        /// <summary>
        /// Shows the text with an empty caption and an OK button only.
        /// </summary>
        public static DialogResult Show(string text) => Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            using (var box = new SysaVelMessageBox(text, caption, buttons, defaultButton))
                return box.ShowDialog();
        }
    }
}
