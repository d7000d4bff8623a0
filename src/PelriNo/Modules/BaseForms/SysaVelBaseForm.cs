using System;
using System.Windows.Forms;
using SYSAVEL.ERP.Sys.Plugin;
using SYSAVEL.ERP.Win.UserControls;

namespace PelriNo.Modules.BaseForms
{
    public abstract class SysaVelBaseForm : Form
    {
        public abstract SysaVelModule ModuleName { get; }
        public string FormName => GetType().Name;
        public GenericNavBar GenericNavBar { get; set; }
        public void CloseWindow() => Close();
        public virtual void Save() { }
        public virtual void RefreshData() { }
    }

    // Permission, module and form name name the access right the action needs; this program keeps
    // no store of access rights, so the handler always runs.
    public class BaseAction
    {
        readonly EventHandler _handler;

        public BaseAction(string permission, SysaVelModule module, string formName, EventHandler handler) { _handler = handler; }

        public void Execute(object sender, EventArgs e) => _handler(sender, e);
    }
}
