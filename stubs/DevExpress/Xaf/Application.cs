// Stand-in for DevExpress XAF applications and modules: the host that loads modules, makes views and shows them in windows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Updating { public class ModuleUpdater { } }

namespace DevExpress.ExpressApp.Security {
public class SecurityStrategy { public static List<Type> AdditionalSecuredTypes { get; } = new List<Type>(); }
}

namespace DevExpress.ExpressApp.Win.SystemModule { public sealed class SystemWindowsFormsModule : ModuleBase { } }

namespace DevExpress.ExpressApp {
public class ApplicationModulesManager { }

public class ModuleBase : Component {
    public List<Type> RequiredModuleTypes { get; } = new List<Type>();
    protected virtual IEnumerable<Type> GetRegularTypes() => Type.EmptyTypes;
    protected virtual IEnumerable<Type> GetDeclaredExportedTypes() => Type.EmptyTypes;
    protected virtual IEnumerable<Type> GetDeclaredControllerTypes() => Type.EmptyTypes;
    public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) => new ModuleUpdater[0];
    public virtual void Setup(ApplicationModulesManager moduleManager) { }
    public virtual void Setup(XafApplication application) { }
    internal void Collect(XafApplication a) {
        a.ControllerTypes.AddRange(GetDeclaredControllerTypes().Except(a.ControllerTypes).ToList());
        a.ExportedTypes.AddRange(GetDeclaredExportedTypes().Except(a.ExportedTypes).ToList());
        foreach (var t in GetRegularTypes()) foreach (var e in t.GetCustomAttributes<PropertyEditorAttribute>()) a.EditorTypes[e.Alias] = t;
    }
}

public class ViewShortcut {
    public ViewShortcut(string viewId, string objectKey) { ViewId = viewId; ObjectKey = objectKey; }
    public string ViewId { get; }
    public string ObjectKey { get; }
}

public class CustomProcessShortcutEventArgs : HandledEventArgs { internal CustomProcessShortcutEventArgs(ViewShortcut s) { Shortcut = s; } public ViewShortcut Shortcut { get; } }

public enum TargetWindow { Default, NewWindow, NewModalWindow }

public class ShowViewParameters {
    public ShowViewParameters(View view = null) { CreatedView = view; }
    public View CreatedView { get; set; }
    public TargetWindow TargetWindow { get; set; }
    public List<Controller> Controllers { get; } = new List<Controller>();
}

public class ShowViewSource { public ShowViewSource(Frame sourceFrame, SimpleAction sourceAction) { } }

public class ShowViewStrategyBase {
    public List<Window> Windows { get; } = new List<Window>();
    // A window: the view's control, a tool strip of the active actions, OK and Cancel buttons for a dialog controller.
    public void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource) {
        var v = parameters.CreatedView;
        var w = new Window(v, parameters.Controllers);
        var f = w.Template = new Form { Text = v.Caption, Width = 640, Height = 480, StartPosition = FormStartPosition.CenterScreen };
        v.CreateControls();
        var c = (Control)v.Control; c.Dock = DockStyle.Fill; f.Controls.Add(c);
        var ts = new ToolStrip();
        foreach (var a in w.Controllers.Where(x => x.Active && !(x is DialogController)).SelectMany(x => x.Actions).Where(x => x.Active))
            ts.Items.Add(new ToolStripButton(a.Caption, null, (o, e) => a.DoExecute(), a.Id));
        if (v is ListView lv && v.ObjectTypeInfo.Type.IsSubclassOf(typeof(PersistentBase))) {
            ts.Items.Add(new ToolStripButton("New", null, (o, e) => Open(lv, null), "New"));
            lv.Editor.GridView.DoubleClick += (o, e) => Open(lv, lv.CurrentObject);
        }
        f.Controls.Add(ts);
        if (w.GetController<DialogController>() is DialogController d) {
            d.TemplateChanged();
            var p = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button B(SimpleAction a) { var b = new Button { Text = a.Caption, Name = a.Id }; b.Click += (o, e) => a.DoExecute(); p.Controls.Add(b); return b; }
            f.CancelButton = B(d.CancelAction); f.AcceptButton = B(d.AcceptAction);
            f.Controls.Add(p);
        }
        w.Created();
        Windows.Add(w);
        f.FormClosed += (o, e) => { Windows.Remove(w); w.End(); };
        if (parameters.TargetWindow == TargetWindow.NewModalWindow) f.ShowDialog(); else f.Show();
    }
    // New, or the double-clicked row: its detail view in a new object space; the list re-reads when that window closes.
    void Open(ListView lv, object o) {
        var os = lv.App.CreateObjectSpace();
        ShowView(new ShowViewParameters(lv.App.CreateDetailView(os, o == null ? os.CreateObject(lv.ObjectTypeInfo.Type) : os.GetObject(o), true)) { TargetWindow = TargetWindow.NewWindow }, null);
        Windows.Last().Template.FormClosed += (s, e) => lv.ObjectSpace.Refresh();
    }
}

public abstract class XafApplication {
    internal readonly Store Store = new Store();
    public List<ModuleBase> Modules { get; } = new List<ModuleBase>();
    public List<string> NavigationItems { get; } = new List<string>();
    public List<Type> ControllerTypes { get; } = new List<Type>();
    public List<Type> ExportedTypes { get; } = new List<Type>();
    public Dictionary<string, Type> EditorTypes { get; } = new Dictionary<string, Type>();
    public ShowViewStrategyBase ShowViewStrategy { get; } = new ShowViewStrategyBase();
    public Window MainWindow { get; protected set; }
    public event EventHandler<CustomProcessShortcutEventArgs> CustomProcessShortcut;

    // Loads each module once, its required modules first; then sets them up and collects their types.
    public void Setup() {
        var all = new List<ModuleBase>();
        void Load(ModuleBase m) {
            if (all.Any(x => x.GetType() == m.GetType())) return;
            foreach (var t in m.RequiredModuleTypes) Load(Modules.Concat(all).FirstOrDefault(x => x.GetType() == t) ?? (ModuleBase)Activator.CreateInstance(t));
            all.Add(m);
        }
        foreach (var m in Modules.ToList()) Load(m);
        Modules.Clear(); Modules.AddRange(all);
        foreach (var m in all) m.Setup(new ApplicationModulesManager());
        foreach (var m in all) m.Setup(this);
        foreach (var m in all) m.Collect(this);
        NavigationItems.AddRange(ExportedTypes.Where(typeof(PersistentBase).IsAssignableFrom).Select(t => t.Name + "_ListView").Except(NavigationItems).ToList());
    }

    public IObjectSpace CreateObjectSpace() => new XPObjectSpace(new Session(Store));
    /// <summary>
    /// isRoot is ignored in this stub and in CreateDetailView; in XAF it marks whether the view
    /// owns its object space.
    /// </summary>
    public ListView CreateListView(IObjectSpace objectSpace, Type objectType, bool isRoot) => new ListView(this, objectSpace, objectType, objectType.Name + "_ListView", () => objectSpace.GetObjects(objectType, null));
    public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot) => new DetailView(this, objectSpace, obj);
    public T CreateController<T>() where T : Controller, new() => new T { Application = this };

    // Unless a handler takes it, opens Type_ListView, or Type_DetailView of the ObjectKey's object or of a new one.
    public void ProcessShortcut(ViewShortcut shortcut) {
        var e = new CustomProcessShortcutEventArgs(shortcut);
        CustomProcessShortcut?.Invoke(this, e);
        if (e.Handled) return;
        string id = shortcut.ViewId, k = shortcut.ObjectKey;
        // Here a view id is found only by this Type_ListView or Type_DetailView naming of an
        // exported type, and anything else throws.
        var t = ExportedTypes.FirstOrDefault(x => id == x.Name + "_ListView" || id == x.Name + "_DetailView") ?? throw new ArgumentException("Unknown view: " + id);
        var os = CreateObjectSpace();
        // The key is parsed with new Guid, so only Guid key text works in this stub, and the view
        // always opens in a new window.
        View v = id.EndsWith("_ListView") ? CreateListView(os, t, true) : (View)CreateDetailView(os, string.IsNullOrEmpty(k) ? os.CreateObject(t) : ((XPObjectSpace)os).Session.GetObjectByKey(t, new Guid(k)), true);
        ShowViewStrategy.ShowView(new ShowViewParameters(v) { TargetWindow = TargetWindow.NewWindow }, null);
    }
}
}

namespace DevExpress.ExpressApp.Win {
public class WinApplication : XafApplication {
    // The main window lists the navigation items; double-click or Enter opens the picked one.
    public void ShowMainWindow() {
        var f = new Form { Text = GetType().Name, Width = 400, Height = 500 };
        var lb = new ListBox { Dock = DockStyle.Fill, Name = "NavigationItems" };
        lb.Items.AddRange(NavigationItems.ToArray());
        void Go() { if (lb.SelectedItem is string s) ProcessShortcut(new ViewShortcut(s, null)); }
        lb.DoubleClick += (o, e) => Go();
        lb.KeyDown += (o, e) => { if (e.KeyCode == Keys.Enter) Go(); };
        f.Controls.Add(lb);
        MainWindow = new Window(null, null) { Template = f };
        f.Show();
    }
    public void Start() { ShowMainWindow(); System.Windows.Forms.Application.Run(MainWindow.Template); }
}
}
