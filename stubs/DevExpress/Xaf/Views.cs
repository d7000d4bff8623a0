// Stand-in for DevExpress XAF views and editors: list views over a grid, detail views of property editors in a layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;

namespace DevExpress.ExpressApp.Model {
public interface IModelMemberViewItem { string PropertyName { get; } }
class ModelItem : IModelMemberViewItem { internal ModelItem(string name) { PropertyName = name; } public string PropertyName { get; } }
}

namespace DevExpress.ExpressApp {
public class LayoutManager { public bool CustomizationEnabled { get; set; } }

public abstract class View : IDisposable {
    internal readonly XafApplication App;
    internal View(XafApplication app, IObjectSpace os, Type type, string id) { App = app; ObjectSpace = os; ObjectTypeInfo = XType.Get(type); Id = id; Caption = type.Name; os.Reloaded += Reloaded; }
    void Reloaded(object s, EventArgs e) => Refresh();
    public string Id { get; }
    public string Caption { get; set; }
    public IObjectSpace ObjectSpace { get; }
    public ITypeInfo ObjectTypeInfo { get; }
    public object Control { get; private set; }
    public abstract object CurrentObject { get; set; }
    public event EventHandler ControlsCreated;
    public void CreateControls() { if (Control != null) return; Control = CreateControlsCore(); ControlsCreated?.Invoke(this, EventArgs.Empty); }
    internal abstract object CreateControlsCore();
    public abstract void Refresh();
    public virtual void Dispose() => ObjectSpace.Reloaded -= Reloaded;

    // The member's editor: by [EditorAlias], else the registered default for its type, else (not for grid columns) a built-in one.
    internal PropertyEditor MakeEditor(XMember m, bool column) {
        var a = m.P.GetCustomAttribute<EditorAliasAttribute>()?.Alias;
        if (!(a != null && App.EditorTypes.TryGetValue(a, out var t)) && !App.DefaultEditorTypes.TryGetValue(m.MemberType, out t) && !column) {
            var u = Nullable.GetUnderlyingType(m.MemberType) ?? m.MemberType;
            t = u == typeof(int) ? typeof(IntegerPropertyEditor) : u == typeof(decimal) ? typeof(DecimalPropertyEditor) : u == typeof(bool) ? typeof(BooleanPropertyEditor)
                : u == typeof(DateTime) ? typeof(DatePropertyEditor) : typeof(PersistentBase).IsAssignableFrom(u) ? typeof(LookupPropertyEditor)
                : m.Elem != null ? typeof(ListPropertyEditor) : typeof(StringPropertyEditor);
        }
        if (t == null) return null;
        var e = (PropertyEditor)Activator.CreateInstance(t, ObjectTypeInfo.Type, new ModelItem(m.Name));
        (e as IComplexViewItem)?.Setup(ObjectSpace, App);
        return e;
    }
}

public abstract class ObjectView : View { internal ObjectView(XafApplication app, IObjectSpace os, Type type, string id) : base(app, os, type, id) { } }

public class ListView : ObjectView {
    readonly Func<IList> src;
    IList l;
    internal ListView(XafApplication app, IObjectSpace os, Type type, string id, Func<IList> source) : base(app, os, type, id) { src = source; Editor = new GridListEditor(this); }
    public ListEditor Editor { get; }
    public override object CurrentObject { get => Editor.FocusedObject; set { } }
    internal override object CreateControlsCore() { Editor.CreateControls(); Refresh(); return Editor.Control; }
    public override void Refresh() {
        if (Editor.Control == null) return;
        l = src();
        foreach (var o in l) if (o is IObjectSpaceLink k && k.ObjectSpace == null) k.ObjectSpace = ObjectSpace;
        Editor.SetData(l);
    }
    internal void AddNew() { var o = ObjectSpace.CreateObject(ObjectTypeInfo.Type); l.Add(o); Editor.SetData(l); ((GridListEditor)Editor).GridView.FocusedRowHandle = l.IndexOf(o); }
}

public class DetailView : ObjectView {
    object cur;
    internal DetailView(XafApplication app, IObjectSpace os, object obj) : base(app, os, obj.GetType(), obj.GetType().Name + "_DetailView") {
        if (obj is IObjectSpaceLink k && k.ObjectSpace == null) k.ObjectSpace = os;
        Items.AddRange(((XType)ObjectTypeInfo).M.Where(m => m.Visible).Select(m => MakeEditor(m, false)));
        CurrentObject = obj;
    }
    public List<ViewItem> Items { get; } = new List<ViewItem>();
    public LayoutManager LayoutManager { get; } = new LayoutManager();
    public ViewItem FindItem(string id) => Items.FirstOrDefault(i => i.Id == id);
    public IList<T> GetItems<T>() => Items.OfType<T>().ToList();
    public override object CurrentObject { get => cur; set { cur = value; foreach (var p in GetItems<PropertyEditor>()) p.CurrentObject = value; } }
    internal override object CreateControlsCore() {
        var lc = new LayoutControl();
        foreach (var i in Items) { i.CreateControl(); lc.Root.AddItem((i as PropertyEditor)?.Caption ?? i.Id, (Control)i.Control); }
        return lc;
    }
    public override void Refresh() => CurrentObject = cur;
    public override void Dispose() { base.Dispose(); foreach (var i in Items) i.Dispose(); }
}
}

namespace DevExpress.ExpressApp.Editors {
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class PropertyEditorAttribute : Attribute {
    public PropertyEditorAttribute(Type propertyType, string alias, bool isDefaultEditor) { PropertyType = propertyType; Alias = alias; IsDefaultEditor = isDefaultEditor; }
    public Type PropertyType { get; }
    public string Alias { get; }
    public bool IsDefaultEditor { get; }
}

public interface IComplexViewItem { void Setup(IObjectSpace objectSpace, XafApplication application); }

public abstract class ViewItem {
    protected ViewItem(Type t, string id) { Id = id; }
    public string Id { get; }
    public object Control { get; private set; }
    public void CreateControl() { Control = CreateControlCore(); OnControlCreated(); }
    protected abstract object CreateControlCore();
    protected virtual void OnControlCreated() { }
    internal virtual void Dispose() { }
}

public abstract class PropertyEditor : ViewItem {
    bool rd; object cur;
    protected PropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model.PropertyName) {
        ObjectTypeInfo = XType.Get(objectType); MemberInfo = ObjectTypeInfo.FindMember(model.PropertyName); Caption = model.PropertyName;
    }
    public string PropertyName => Id;
    public string Caption { get; set; }
    public ITypeInfo ObjectTypeInfo { get; }
    public IMemberInfo MemberInfo { get; }
    public object CurrentObject { get => cur; set { cur = value; ReadValue(); } }
    public object PropertyValue { get => cur == null ? null : MemberInfo.GetValue(cur); set => MemberInfo.SetValue(cur, value); }
    public void ReadValue() { if (Control == null || cur == null) return; rd = true; try { ReadValueCore(); } finally { rd = false; } }
    // Writes the control's value converted to the member's type; a value that does not convert is not written.
    public void WriteValue() {
        if (rd || cur == null) return;
        object v = ControlValue; var t = Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType;
        if (v != null && !t.IsInstanceOfType(v)) try { v = v is string s ? TypeDescriptor.GetConverter(t).ConvertFromString(s) : Convert.ChangeType(v, t); } catch (Exception) { return; }
        PropertyValue = v;
    }
    protected abstract void ReadValueCore();
    protected abstract object ControlValue { get; }
    protected override void OnControlCreated() => ReadValue();
}
}

namespace DevExpress.ExpressApp.Win.Editors {
public abstract class ListEditor {
    public object Control { get; protected set; }
    public abstract object FocusedObject { get; }
    internal abstract void CreateControls();
    internal abstract void SetData(IList list);
}

// A grid with a column per member (not collections); a member's own editor gives the column's ColumnEdit.
public class GridListEditor : ListEditor {
    readonly ListView v;
    internal GridListEditor(ListView view) { v = view; }
    public GridView GridView { get; private set; }
    public new GridControl Control => (GridControl)base.Control;
    public override object FocusedObject => GridView?.GetFocusedRow();
    public event EventHandler ControlsCreated;
    internal override void CreateControls() {
        var g = new GridControl();
        GridView = (GridView)g.MainView;
        GridView.OptionsBehavior.Editable = false;
        foreach (var m in ((XType)v.ObjectTypeInfo).M.Where(m => m.Visible && (m.MemberType == typeof(string) || m.Elem == null))) {
            var c = GridView.Columns.AddVisible(m.Name);
            if (v.MakeEditor(m, true) is DXPropertyEditor e) c.ColumnEdit = e.MakeItem();
        }
        base.Control = g;
        ControlsCreated?.Invoke(this, EventArgs.Empty);
    }
    internal override void SetData(IList list) { if (Control.DataSource == list) GridView.RefreshData(); else Control.DataSource = list; }
}

public abstract class WinPropertyEditor : PropertyEditor {
    protected WinPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public new Control Control => (Control)base.Control;
}

// A BaseEdit: SetupRepositoryItem is applied to its Properties; EditValueChanged writes the value back.
public class DXPropertyEditor : WinPropertyEditor {
    public DXPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public new BaseEdit Control => (BaseEdit)base.Control;
    protected override object CreateControlCore() => new TextEdit();
    protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
    protected virtual void SetupRepositoryItem(RepositoryItem item) { }
    internal RepositoryItem MakeItem() { var r = CreateRepositoryItem(); SetupRepositoryItem(r); return r; }
    protected override void OnControlCreated() { SetupRepositoryItem(Control.Properties); Control.EditValueChanged += (s, e) => WriteValue(); base.OnControlCreated(); }
    protected override void ReadValueCore() => Control.EditValue = ToControl(PropertyValue);
    internal virtual object ToControl(object v) => v;
    protected override object ControlValue => Control.EditValue;
}

public class StringPropertyEditor : DXPropertyEditor { public StringPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { } }
public class DecimalPropertyEditor : DXPropertyEditor { public DecimalPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { } }

public class IntegerPropertyEditor : DXPropertyEditor {
    public IntegerPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    protected override object CreateControlCore() => new SpinEdit();
    internal override object ToControl(object v) => Convert.ToDecimal(v);
}
public class BooleanPropertyEditor : DXPropertyEditor { public BooleanPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { } protected override object CreateControlCore() => new CheckEdit(); }
public class DatePropertyEditor : DXPropertyEditor { public DatePropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { } protected override object CreateControlCore() => new DateEdit(); }

// A reference: a drop-down of the object space's objects of the member's type, shown by their default (or first text) property.
public class LookupPropertyEditor : WinPropertyEditor, IComplexViewItem {
    IObjectSpace os;
    public LookupPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public void Setup(IObjectSpace objectSpace, XafApplication application) => os = objectSpace;
    ComboBox C => (ComboBox)Control;
    static object Text(object o) => (TypeDescriptor.GetDefaultProperty(o) ?? TypeDescriptor.GetProperties(o).Cast<PropertyDescriptor>().FirstOrDefault(x => x.PropertyType == typeof(string)))?.GetValue(o) ?? o;
    protected override object CreateControlCore() {
        var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true };
        c.Format += (s, e) => e.Value = Text(e.ListItem);
        c.SelectedIndexChanged += (s, e) => WriteValue();
        return c;
    }
    protected override void ReadValueCore() { C.Items.Clear(); foreach (var o in os.GetObjects(MemberInfo.MemberType, null)) C.Items.Add(o); C.SelectedItem = PropertyValue; }
    protected override object ControlValue => C.SelectedItem;
}

// A collection: a nested list view (id Owner_Member_ListView) in a frame of its own, with its own controllers.
public class ListPropertyEditor : WinPropertyEditor, IComplexViewItem {
    IObjectSpace os; XafApplication app;
    public ListPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public void Setup(IObjectSpace objectSpace, XafApplication application) { os = objectSpace; app = application; }
    public ListView ListView { get; private set; }
    public Frame Frame { get; private set; }
    protected override object CreateControlCore() {
        ListView = new ListView(app, os, ((XMember)MemberInfo).Elem, ObjectTypeInfo.Type.Name + "_" + PropertyName + "_ListView",
            () => PropertyValue as IList ?? ((IEnumerable)PropertyValue)?.Cast<object>().ToList() ?? new List<object>());
        Frame = new Frame(app, ListView, new Controller[0]);
        ListView.CreateControls();
        Frame.Created();
        var c = (Control)ListView.Control; c.Height = 180;
        return c;
    }
    protected override void ReadValueCore() => ListView.Refresh();
    protected override object ControlValue => null;
    internal override void Dispose() => Frame?.End();
}
}
