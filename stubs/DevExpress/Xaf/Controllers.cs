// Stand-in for DevExpress XAF controllers, actions and frames: controllers are created per frame and activated for its view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;

namespace DevExpress.ExpressApp.Actions {
public class ActionBaseEventArgs : EventArgs { }
public class SimpleActionExecuteEventArgs : ActionBaseEventArgs { internal SimpleActionExecuteEventArgs(object o) { CurrentObject = o; } public object CurrentObject { get; } }

public class SimpleAction {
    readonly Controller c;
    /// <summary>
    /// The category argument is ignored in this stub; in XAF it picks the action container where
    /// the action appears.
    /// </summary>
    public SimpleAction(Controller owner, string id, string category) { c = owner; Id = Caption = id; owner.Actions.Add(this); }
    public string Id { get; }
    public string Caption { get; set; }
    public bool Active { get; set; } = true;
    public event EventHandler<SimpleActionExecuteEventArgs> Execute;
    public event EventHandler<ActionBaseEventArgs> Executed;
    public void DoExecute() {
        if (!Active) return;
        var e = new SimpleActionExecuteEventArgs((c as ViewController)?.View?.CurrentObject);
        Execute?.Invoke(this, e);
        Executed?.Invoke(this, e);
    }
}
}

namespace DevExpress.ExpressApp {
public class Controller : Component {
    public XafApplication Application { get; internal set; }
    public Frame Frame { get; internal set; }
    public List<SimpleAction> Actions { get; } = new List<SimpleAction>();
    public bool Active { get; private set; }
    protected virtual void OnActivated() { }
    protected virtual void OnDeactivated() { }
    internal virtual bool Fits(View v) => true;
    internal void Activate(View v) { if (Active = Fits(v)) OnActivated(); }
    internal void Deactivate() { if (Active) OnDeactivated(); Active = false; }
    internal virtual void Created() { }
}

public class ViewController : Controller {
    public View View => Frame?.View;
    public IObjectSpace ObjectSpace => View?.ObjectSpace;
    public Type TargetObjectType { get; set; }
    public string TargetViewId { get; set; }
    protected virtual void OnViewControlsCreated() { }
    internal override void Created() { if (Active) OnViewControlsCreated(); }
    internal override bool Fits(View v) => (TargetObjectType?.IsAssignableFrom(v.ObjectTypeInfo.Type) ?? true) && (TargetViewId ?? v.Id) == v.Id;
}

public class ViewController<TView> : ViewController where TView : View {
    public new TView View => (TView)base.View;
    internal override bool Fits(View v) => v is TView && base.Fits(v);
}

// Creates the registered controllers (plus Save) for its view and activates those that fit it.
public class Frame {
    internal Frame(View view, IEnumerable<Controller> extra) {
        View = view;
        if (view == null) return;
        Controllers.AddRange(view.App.ControllerTypes.Select(t => (Controller)Activator.CreateInstance(t, true)).Append(new ModificationsController()).Concat(extra));
        foreach (var c in Controllers) { c.Application = view.App; c.Frame = this; }
        foreach (var c in Controllers) c.Activate(view);
    }
    public View View { get; }
    public List<Controller> Controllers { get; } = new List<Controller>();
    public T GetController<T>() where T : Controller => Controllers.OfType<T>().FirstOrDefault();
    // The rows come after the controllers' OnViewControlsCreated, so they see the first focused row.
    internal void Created() { foreach (var c in Controllers) c.Created(); (View as ListView)?.Refresh(); }
    internal void End() { foreach (var c in Controllers) { c.Deactivate(); c.Dispose(); } View?.Dispose(); }
}

public class Window : Frame {
    internal Window(View view, IEnumerable<Controller> extra) : base(view, extra) { }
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
    public event EventHandler WindowTemplateChanged;
    internal void TemplateChanged() => WindowTemplateChanged?.Invoke(this, EventArgs.Empty);
}
}

namespace DevExpress.ExpressApp.SystemModule {
public class ModificationsController : ViewController {
    /// <summary>
    /// Save here always commits the object space.
    /// </summary>
    public ModificationsController() { SaveAction = new SimpleAction(this, "Save", null); SaveAction.Execute += (s, e) => ObjectSpace.CommitChanges(); }
    public SimpleAction SaveAction { get; }
}
}
