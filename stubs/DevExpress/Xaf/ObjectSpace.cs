// Stand-in for DevExpress XAF object spaces and type info: an XPO session per object space.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.DC {
public sealed class DomainComponentAttribute : Attribute { }
public interface IMemberInfo { string Name { get; } Type MemberType { get; } object GetValue(object obj); void SetValue(object obj, object value); }
public interface ITypeInfo { Type Type { get; } IMemberInfo FindMember(string name); }

class XMember : IMemberInfo {
    internal readonly PropertyInfo P;
    internal XMember(PropertyInfo p) { P = p; }
    public string Name => P.Name;
    public Type MemberType => P.PropertyType;
    internal Type U => Nullable.GetUnderlyingType(MemberType) ?? MemberType;
    public object GetValue(object obj) => P.GetValue(obj);
    public void SetValue(object obj, object value) { if (P.CanWrite) P.SetValue(obj, value); }
    // Shown in views: the object type's own members, not the host's base members nor hidden ones.
    internal bool Visible => P.DeclaringType.Assembly != typeof(XMember).Assembly && P.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false && MemberType != typeof(IObjectSpace);
    internal Type Elem => MemberType == typeof(string) ? null : MemberType.GetInterfaces().Append(MemberType)
        .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
}

class XType : ITypeInfo {
    static readonly Dictionary<Type, XType> all = new Dictionary<Type, XType>();
    internal static XType Get(Type t) => all.TryGetValue(t, out var i) ? i : all[t] = new XType(t);
    internal readonly List<XMember> M;
    internal readonly PropertyInfo[] Pm;
    XType(Type t) {
        Type = t;
        M = t.GetProperties().Where(p => p.GetIndexParameters().Length == 0).GroupBy(p => p.Name).Select(g => new XMember(g.First())).ToList();
        Pm = M.Select(m => m.P).Where(p => Session.IsColl(p.PropertyType) || p.GetSetMethod() != null).OrderBy(p => p.Name != "Oid").ToArray();
    }
    public Type Type { get; }
    public IMemberInfo FindMember(string name) => M.FirstOrDefault(m => m.Name == name);
    // An object as a lookup or grid cell shows it: by its first text property.
    internal static object Text(object o) => Get(o.GetType()).M.FirstOrDefault(x => x.MemberType == typeof(string))?.GetValue(o) ?? o;
}
}

namespace DevExpress.ExpressApp {
public enum ConfirmationResult { Yes, No, Cancel }
public interface IObjectSpaceLink { IObjectSpace ObjectSpace { get; set; } }

public class ObjectChangedEventArgs : EventArgs {
    public ObjectChangedEventArgs(object obj) { Object = obj; }
    public object Object { get; }
}

public interface IObjectSpace {
    IList<T> GetObjects<T>(CriteriaOperator criteria = null);
    IList GetObjects(Type type, CriteriaOperator criteria);
    T GetObjectByKey<T>(object key);
    T FindObject<T>(CriteriaOperator criteria);
    T CreateObject<T>();
    object CreateObject(Type type);
    T GetObject<T>(T obj);
    void CommitChanges();
    void Refresh();
    bool IsNewObject(object obj);
    event EventHandler<ObjectChangedEventArgs> ObjectChanged;
    event EventHandler Reloaded;
}
}

namespace DevExpress.ExpressApp.Xpo {
public class XPObjectSpace : IObjectSpace {
    internal XPObjectSpace(Session session) { Session = session; session.Changed += (o, n, a, b) => ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(o)); }
    public Session Session { get; }
    public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
    public event EventHandler Reloaded;
    public IList<T> GetObjects<T>(CriteriaOperator criteria = null) => new XPCollection<T>(Session, criteria);
    public IList GetObjects(Type type, CriteriaOperator criteria) => (IList)Activator.CreateInstance(typeof(XPCollection<>).MakeGenericType(type), Session, criteria);
    public T GetObjectByKey<T>(object key) => Session.GetObjectByKey<T>(key);
    public T FindObject<T>(CriteriaOperator criteria) => Session.FindObject<T>(criteria);
    public T CreateObject<T>() => (T)CreateObject(typeof(T));
    public object CreateObject(Type type) {
        var o = typeof(PersistentBase).IsAssignableFrom(type) ? Activator.CreateInstance(type, Session) : Activator.CreateInstance(type);
        View.Link(o, this);
        return o;
    }
    public T GetObject<T>(T obj) => obj is PersistentBase p && p.Session != Session ? (T)Session.GetObjectByKey(obj.GetType(), Session.Key(p)) : obj;
    /// <summary>
    /// This stub commits the session without the Committing and Committed events that XAF object
    /// spaces raise around a commit.
    /// </summary>
    public void CommitChanges() => Session.Commit();
    public void Refresh() { Session.Refresh(); Reloaded?.Invoke(this, EventArgs.Empty); }
    public bool IsNewObject(object obj) => obj is PersistentBase p && Session.New.Contains(p);
}
}
