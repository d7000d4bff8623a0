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
    internal View(XafApplication app, IObjectSpace os, Type type, string id) { App = app; ObjectSpace = os; ObjectTypeInfo = XType.Get(type); Id = id; os.Reloaded += R; }
    void R(object s, EventArgs e) => Refresh();
    public string Id { get; }
    /// <summary>
    /// In this stub the caption is always the object type's name, while an XAF view takes its
    /// caption from the application model.
    /// </summary>
    public string Caption => ObjectTypeInfo.Type.Name;
    public IObjectSpace ObjectSpace { get; }
    public ITypeInfo ObjectTypeInfo { get; }
    public object Control { get; private set; }
    public abstract object CurrentObject { get; }
    public void CreateControls() { if (Control == null) Control = CreateControlsCore(); }
    internal abstract object CreateControlsCore();
    public abstract void Refresh();
    public virtual void Dispose() => ObjectSpace.Reloaded -= R;
    internal static void Link(object o, IObjectSpace os) { if (o is IObjectSpaceLink k && k.ObjectSpace == null) k.ObjectSpace = os; }

    // The member's editor: by [EditorAlias], else (not for grid columns) a built-in one for its type.
    internal PropertyEditor MakeEditor(XMember m, bool column) {
        if (!App.EditorTypes.TryGetValue(m.P.GetCustomAttribute<EditorAliasAttribute>()?.Alias ?? "", out var t) && !column)
            t = typeof(PersistentBase).IsAssignableFrom(m.U) ? typeof(LookupPropertyEditor) : m.Elem != null ? typeof(ListPropertyEditor)
                : m.U == typeof(decimal) ? typeof(DecimalPropertyEditor) : typeof(DXPropertyEditor);
        if (t == null) return null;
        var e = (PropertyEditor)Activator.CreateInstance(t, ObjectTypeInfo.Type, new ModelItem(m.Name));
        e.V = this;
        (e as IComplexViewItem)?.Setup(ObjectSpace, App);
        return e;
    }
}

public class ListView : View {
    readonly Func<IList> src;
    internal ListView(XafApplication app, IObjectSpace os, Type type, string id, Func<IList> source) : base(app, os, type, id) { src = source; }
    public GridListEditor Editor { get; } = new GridListEditor();
    public override object CurrentObject => Editor.GridView?.GetFocusedRow();
    internal override object CreateControlsCore() { Editor.Create(this); return Editor.Control; }
    public override void Refresh() {
        var g = Editor.Control;
        if (g == null) return;
        var l = src();
        foreach (var o in l) Link(o, ObjectSpace);
        if (g.DataSource == l) Editor.GridView.RefreshData(); else g.DataSource = l;
    }
}

public class DetailView : View {
    readonly object cur;
    internal DetailView(XafApplication app, IObjectSpace os, object obj) : base(app, os, obj.GetType(), obj.GetType().Name + "_DetailView") {
        Link(cur = obj, os);
        Items = ((XType)ObjectTypeInfo).M.Where(m => m.Visible).Select(m => MakeEditor(m, false)).ToList();
        Refresh();
    }
    public List<PropertyEditor> Items { get; }
    public LayoutManager LayoutManager { get; } = new LayoutManager();
    public PropertyEditor FindItem(string id) => Items.FirstOrDefault(i => i.Id == id);
    public override object CurrentObject => cur;
    internal override object CreateControlsCore() {
        var lc = new LayoutControl();
        foreach (var i in Items) { i.CreateControl(); lc.Root.AddItem(i.Caption, (Control)i.Control); }
        return lc;
    }
    public override void Refresh() { foreach (var i in Items) i.CurrentObject = cur; }
    public override void Dispose() { base.Dispose(); foreach (var i in Items) i.Dispose(); }
}
}

namespace DevExpress.ExpressApp.Editors {
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class PropertyEditorAttribute : Attribute {
    /// <summary>
    /// Only the alias is kept here; propertyType and isDefaultEditor are ignored, while the XAF
    /// attribute exposes them as PropertyType and IsDefaultEditor.
    /// </summary>
    public PropertyEditorAttribute(Type propertyType, string alias, bool isDefaultEditor) { Alias = alias; }
    public string Alias { get; }
}

public interface IComplexViewItem { void Setup(IObjectSpace objectSpace, XafApplication application); }

public abstract class PropertyEditor {
    bool rd; object cur; internal View V;
    /// <summary>
    /// In this stub both Id and Caption start as the model item's PropertyName, while an XAF
    /// property editor takes its caption from the model item's Caption.
    /// </summary>
    protected PropertyEditor(Type objectType, IModelMemberViewItem model) { ObjectTypeInfo = XType.Get(objectType); MemberInfo = ObjectTypeInfo.FindMember(Id = Caption = model.PropertyName); }
    public string Id { get; }
    public string PropertyName => Id;
    public string Caption { get; set; }
    public ITypeInfo ObjectTypeInfo { get; }
    public IMemberInfo MemberInfo { get; }
    internal XMember M => (XMember)MemberInfo;
    public object Control { get; private set; }
    public object CurrentObject { get => cur; set { cur = value; ReadValue(); } }
    public object PropertyValue { get => cur == null ? null : MemberInfo.GetValue(cur); set => MemberInfo.SetValue(cur, value); }
    public void CreateControl() { Control = CreateControlCore(); OnControlCreated(); }
    protected abstract object CreateControlCore();
    protected virtual void OnControlCreated() => ReadValue();
    internal virtual void Dispose() { }
    public void ReadValue() { if (Control == null || cur == null) return; rd = true; try { ReadValueCore(); } finally { rd = false; } }
    // Writes the control's value converted to the member's type; a value that does not convert is not written.
    public void WriteValue() {
        if (rd || cur == null) return;
        object v = ControlValue; var t = M.U;
        if (v != null && !t.IsInstanceOfType(v)) try { v = v is string s ? TypeDescriptor.GetConverter(t).ConvertFromString(s) : Convert.ChangeType(v, t); } catch (Exception) { return; }
        PropertyValue = v;
    }
    protected abstract void ReadValueCore();
    protected virtual object ControlValue => null;
}
}

namespace DevExpress.ExpressApp.Win.Editors {
// A grid with a column per member (not collections); a member's own editor gives the column's ColumnEdit.
public class GridListEditor {
    public GridControl Control { get; private set; }
    public GridView GridView => (GridView)Control?.MainView;
    public event EventHandler ControlsCreated;
    internal void Create(ListView v) {
        Control = new GridControl();
        GridView.OptionsBehavior.Editable = false;
        foreach (var m in ((XType)v.ObjectTypeInfo).M.Where(m => m.Visible && m.Elem == null)) {
            var c = GridView.Columns.AddVisible(m.Name);
            if (v.MakeEditor(m, true) is DXPropertyEditor e) c.ColumnEdit = e.MakeItem();
        }
        ControlsCreated?.Invoke(this, EventArgs.Empty);
    }
}

public abstract class WinPropertyEditor : PropertyEditor {
    protected WinPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public new Control Control => (Control)base.Control;
}

// A BaseEdit for the member's type: SetupRepositoryItem is applied to its Properties; EditValueChanged writes the value back.
public class DXPropertyEditor : WinPropertyEditor {
    public DXPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public new BaseEdit Control => (BaseEdit)base.Control;
    protected override object CreateControlCore() { var u = M.U; return u == typeof(int) ? new SpinEdit() : u == typeof(bool) ? new CheckEdit() : u == typeof(DateTime) ? new DateEdit() : (object)new TextEdit(); }
    protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
    protected virtual void SetupRepositoryItem(RepositoryItem item) { }
    internal RepositoryItem MakeItem() { var r = CreateRepositoryItem(); SetupRepositoryItem(r); return r; }
    protected override void OnControlCreated() { SetupRepositoryItem(Control.Properties); Control.EditValueChanged += (s, e) => WriteValue(); base.OnControlCreated(); }
    protected override void ReadValueCore() => Control.EditValue = Control is SpinEdit ? Convert.ToDecimal(PropertyValue) : PropertyValue;
    protected override object ControlValue => Control.EditValue;
}

public class DecimalPropertyEditor : DXPropertyEditor { public DecimalPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { } }

// A reference: a drop-down of the object space's objects of the member's type, shown by their first text property.
public class LookupPropertyEditor : WinPropertyEditor {
    public LookupPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    ComboBox C => (ComboBox)Control;
    protected override object CreateControlCore() {
        var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true };
        c.Format += (s, e) => e.Value = XType.Text(e.ListItem);
        c.SelectedIndexChanged += (s, e) => WriteValue();
        return c;
    }
    protected override void ReadValueCore() { C.Items.Clear(); foreach (var o in V.ObjectSpace.GetObjects(MemberInfo.MemberType, null)) C.Items.Add(o); C.SelectedItem = PropertyValue; }
    protected override object ControlValue => C.SelectedItem;
}

// A collection: a nested list view (id Owner_Member_ListView) in a frame of its own, with its own controllers.
public class ListPropertyEditor : WinPropertyEditor {
    public ListPropertyEditor(Type t, IModelMemberViewItem m) : base(t, m) { }
    public ListView ListView { get; private set; }
    public Frame Frame { get; private set; }
    protected override object CreateControlCore() {
        ListView = new ListView(V.App, V.ObjectSpace, M.Elem, ObjectTypeInfo.Type.Name + "_" + PropertyName + "_ListView", () => PropertyValue as IList ?? new List<object>());
        Frame = new Frame(ListView, new Controller[0]);
        ListView.CreateControls();
        Frame.Created();
        var c = (Control)ListView.Control; c.Height = 180;
        return c;
    }
    protected override void ReadValueCore() => ListView.Refresh();
    internal override void Dispose() => Frame?.End();
}
}
