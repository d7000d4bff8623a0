// Stand-in for DevExpress XAF controllers, actions and frames: controllers are created per frame and activated for its view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Utils {
public class BoolList {
    readonly Dictionary<string, bool> d = new Dictionary<string, bool>();
    public bool this[string key] { get => !d.TryGetValue(key, out var v) || v; set => d[key] = value; }
    public static implicit operator bool(BoolList l) => l.d.Values.All(v => v);
}
}

namespace DevExpress.ExpressApp.Actions {
public class ActionBaseEventArgs : EventArgs { public ActionBaseEventArgs(ActionBase action) { Action = action; } public ActionBase Action { get; } }
public class SimpleActionExecuteEventArgs : ActionBaseEventArgs {
    public SimpleActionExecuteEventArgs(ActionBase action, object currentObject) : base(action) { CurrentObject = currentObject; }
    public object CurrentObject { get; }
}

public abstract class ActionBase {
    protected ActionBase(Controller owner, string id) { Controller = owner; Id = Caption = id; owner?.Actions.Add(this); }
    public string Id { get; }
    public string Caption { get; set; }
    public Controller Controller { get; }
    public BoolList Active { get; } = new BoolList();
    public event EventHandler<ActionBaseEventArgs> Executed;
    protected void OnExecuted(ActionBaseEventArgs e) => Executed?.Invoke(this, e);
}

public class SimpleAction : ActionBase {
    public SimpleAction(Controller owner, string id, string category) : base(owner, id) { }
    public event EventHandler<SimpleActionExecuteEventArgs> Execute;
    public bool DoExecute() {
        if (!Active) return false;
        var e = new SimpleActionExecuteEventArgs(this, (Controller as ViewController)?.View?.CurrentObject);
        Execute?.Invoke(this, e);
        OnExecuted(e);
        return true;
    }
}
}

namespace DevExpress.ExpressApp {
public class Controller : Component {
    bool on;
    public XafApplication Application { get; internal set; }
    public Frame Frame { get; internal set; }
    public List<ActionBase> Actions { get; } = new List<ActionBase>();
    public BoolList Active { get; } = new BoolList();
    protected virtual void OnActivated() { }
    protected virtual void OnDeactivated() { }
    internal virtual bool Fits(View v) => true;
    internal void Activate(View v) { Active["View"] = Fits(v); if (on = Active) OnActivated(); }
    internal void Deactivate() { if (on) OnDeactivated(); on = false; }
    internal virtual void Created() { }
}

public enum ViewType { Any, ListView, DetailView }

public class ViewController : Controller {
    public View View => Frame?.View;
    public IObjectSpace ObjectSpace => View?.ObjectSpace;
    public Type TargetObjectType { get; set; }
    public string TargetViewId { get; set; }
    public ViewType TargetViewType { get; set; }
    protected virtual void OnViewControlsCreated() { }
    internal override void Created() { if (Active) OnViewControlsCreated(); }
    internal override bool Fits(View v) => v != null && (TargetViewType == ViewType.Any || TargetViewType == ViewType.ListView == v is ListView)
        && (TargetObjectType?.IsAssignableFrom(v.ObjectTypeInfo.Type) ?? true) && (string.IsNullOrEmpty(TargetViewId) || TargetViewId == v.Id);
}

public class ViewController<TView> : ViewController where TView : View {
    public new TView View => (TView)base.View;
    internal override bool Fits(View v) => v is TView && base.Fits(v);
}

// Creates the registered controllers (plus Save and New) for its view and activates those that fit it.
public class Frame {
    internal Frame(XafApplication app, View view, IEnumerable<Controller> extra) {
        Application = app; View = view;
        if (view == null) return;
        Controllers.AddRange(app.ControllerTypes.Select(t => (Controller)Activator.CreateInstance(t, true)).Concat(new Controller[] { new ModificationsController(), new NewObjectViewController() }).Concat(extra));
        foreach (var c in Controllers) { c.Application = app; c.Frame = this; }
        foreach (var c in Controllers) c.Activate(view);
    }
    public XafApplication Application { get; }
    public View View { get; }
    public List<Controller> Controllers { get; } = new List<Controller>();
    public T GetController<T>() where T : Controller => Controllers.OfType<T>().FirstOrDefault();
    internal void Created() { foreach (var c in Controllers) c.Created(); }
    internal void End() { foreach (var c in Controllers) { c.Deactivate(); c.Dispose(); } View?.Dispose(); }
}

public class Window : Frame {
    internal Window(XafApplication app, View view, IEnumerable<Controller> extra) : base(app, view, extra) { }
    public Form Template { get; internal set; }
    public void Close() => Template?.Close();
}

public class DialogControllerAcceptingEventArgs : CancelEventArgs { }

// OK raises Accepting, saves when SaveOnAccept and closes the window; Cancel closes it.
public class DialogController : Controller {
    public DialogController() {
        AcceptAction = new SimpleAction(this, "DialogOK", null) { Caption = "OK" };
        CancelAction = new SimpleAction(this, "DialogCancel", null) { Caption = "Cancel" };
        AcceptAction.Execute += (s, e) => {
            var a = new DialogControllerAcceptingEventArgs();
            Accepting?.Invoke(this, a);
            if (a.Cancel) return;
            if (SaveOnAccept) Window.View.ObjectSpace.CommitChanges();
            End(DialogResult.OK);
        };
        CancelAction.Execute += (s, e) => End(DialogResult.Cancel);
    }
    void End(DialogResult r) { var f = Window.Template; if (f.Modal) f.DialogResult = r; else f.Close(); }
    public bool SaveOnAccept { get; set; } = true;
    public SimpleAction AcceptAction { get; }
    public SimpleAction CancelAction { get; }
    public Window Window => Frame as Window;
    public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;
}
}

namespace DevExpress.ExpressApp.SystemModule {
public class ModificationsController : ViewController {
    public ModificationsController() { SaveAction = new SimpleAction(this, "Save", null); SaveAction.Execute += (s, e) => ObjectSpace.CommitChanges(); }
    public SimpleAction SaveAction { get; }
}

public class NewObjectViewController : ViewController<ListView> {
    public NewObjectViewController() { NewObjectAction = new SimpleAction(this, "New", null); NewObjectAction.Execute += (s, e) => View.AddNew(); }
    public SimpleAction NewObjectAction { get; }
}
}
