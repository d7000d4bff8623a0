using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using PelriNo.Purchase.Module.Win;
using SYSAVEL.ERP.Win;

namespace Tests
{
    // The application set up with the module as the example does, and a user who answers the modal
    // windows it opens: a queued answer first, else a message box's OK; the texts of the message
    // boxes seen are kept in Messages.
    public abstract class HostTest
    {
        protected SysaVelWinApplication App;
        protected readonly List<string> Messages = new List<string>();
        readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
        readonly HashSet<Form> _answered = new HashSet<Form>();
        Timer _timer;
        DateTime _waiting;

        [SetUp]
        public void SetUpHost()
        {
            App = new SysaVelWinApplication();
            App.Modules.Add(new PurchaseWinModule());
            App.Setup();
            Messages.Clear();
            _answers.Clear();
            _answered.Clear();
            _timer = new Timer { Interval = 50 };
            _timer.Tick += (s, e) => AnswerModal();
            _timer.Start();
        }

        [TearDown]
        public void CloseWindows()
        {
            _timer.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Close();
        }

        // Queues the answer to the next modal window: fill runs, then the button named button is clicked.
        protected void Answer(string button, Action<Form> fill = null)
        {
            _answers.Enqueue(f => { fill?.Invoke(f); ((Button)f.Controls.Find(button, true)[0]).PerformClick(); });
        }

        void AnswerModal()
        {
            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !_answered.Contains(x));
            if (f == null) { _waiting = DateTime.Now; return; }
            if (f is SysaVelMessageBox) Messages.Add(f.Controls["Message"].Text);
            if (_answers.Count > 0) _answers.Dequeue()(f);
            else if (f is SysaVelMessageBox && f.Controls.ContainsKey("OK")) ((Button)f.Controls["OK"]).PerformClick();
            else if (DateTime.Now - _waiting < TimeSpan.FromSeconds(3)) return;
            else { Messages.Add("unanswered: " + f.Text); f.DialogResult = DialogResult.Cancel; }
            _answered.Add(f);
        }

        protected static T Find<T>(Control root, string name = null) where T : Control
        {
            if (root is T t && (name == null || root.Name == name)) return t;
            return root.Controls.Cast<Control>().Select(c => Find<T>(c, name)).FirstOrDefault(c => c != null);
        }

        // What a user's click on a grid does: the DataGridView's own handler for it, with the cell's column and row.
        protected static void Raise(DataGridView grid, string handler, EventArgs e)
        {
            typeof(DataGridView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(grid, new object[] { e });
        }

        protected static void ClickCell(DataGridView grid, int row, string field)
        {
            grid.CurrentCell = grid[field, row];
            Raise(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns[field].Index, row));
        }

        protected static void ClickHeader(DataGridView grid, string field)
        {
            var r = grid.GetCellDisplayRectangle(grid.Columns[field].Index, -1, false);
            Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
        }
    }
}
