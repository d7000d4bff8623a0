// Stand-in for DevExpress XPO: persistent objects, sessions over one in-memory store, collections, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpo {
public sealed class AssociationAttribute : Attribute { public AssociationAttribute(string name) { Name = name; } public string Name { get; } }
public sealed class NonPersistentAttribute : Attribute { }
public sealed class PersistentAttribute : Attribute { }
public sealed class SizeAttribute : Attribute { public const int Unlimited = -1; public SizeAttribute(int size) { } }

// Snapshots of persistent member values by key: references as keys, collections as key lists.
class Store : Dictionary<object, (Type T, Dictionary<string, object> V)> { }

public class Session {
    internal readonly Store S; internal int L;
    internal readonly Dictionary<object, PersistentBase> Map = new Dictionary<object, PersistentBase>();
    internal readonly List<PersistentBase> New = new List<PersistentBase>();
    internal readonly HashSet<PersistentBase> Dirty = new HashSet<PersistentBase>();
    internal event Action<object, string, object, object> Changed;
    internal Session(Store s) { S = s; }

    static readonly Dictionary<Type, PropertyInfo[]> pm = new Dictionary<Type, PropertyInfo[]>();
    internal static bool IsColl(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(XPCollection<>);
    internal static PropertyInfo[] Members(Type t) => pm.TryGetValue(t, out var r) ? r : pm[t] = t.GetProperties().Where(p => p.GetIndexParameters().Length == 0
        && p.DeclaringType != typeof(PersistentBase) && !p.IsDefined(typeof(NonPersistentAttribute), true)
        && (IsColl(p.PropertyType) || p.GetSetMethod(p.IsDefined(typeof(PersistentAttribute), true)) != null)).OrderBy(p => p.Name != "Oid").ToArray();
    internal static object Key(object o) => o?.GetType().GetProperty("Oid")?.GetValue(o);
    static string An(PropertyInfo p) => p?.GetCustomAttribute<AssociationAttribute>()?.Name;
    internal static PropertyInfo Partner(Type other, PropertyInfo p) { var a = An(p); return a == null ? null : Members(other).FirstOrDefault(q => An(q) == a); }

    internal void Add(PersistentBase o) { New.Add(o); var k = Key(o); if (k != null) Map[k] = o; }
    // A changed reference also moves the object between the old and new owners' associated collections.
    internal void Change(PersistentBase o, string n, object a, object b) {
        if (L > 0) return;
        Dirty.Add(o);
        var p = o.GetType().GetProperty(n);
        foreach (var (x, add) in new[] { (a, false), (b, true) })
            if (x is PersistentBase r && Partner(r.GetType(), p)?.GetValue(r) is IList c && IsColl(c.GetType()) && c.Contains(o) != add)
                if (add) c.Add(o); else c.Remove(o);
        Changed?.Invoke(o, n, a, b);
    }

    public T GetObjectByKey<T>(object key) => (T)GetObjectByKey(typeof(T), key);
    public object GetObjectByKey(Type t, object key) {
        if (key == null) return null;
        if (!Map.TryGetValue(key, out var o) && S.TryGetValue(key, out var r)) o = Load(key, r);
        return t.IsInstanceOfType(o) ? o : null;
    }
    public T FindObject<T>(CriteriaOperator criteria) => (T)Get(typeof(T), criteria).FirstOrDefault();
    internal List<object> Get(Type t, CriteriaOperator c) {
        var r = S.ToList().Where(e => t.IsAssignableFrom(e.Value.T)).Select(e => Map.TryGetValue(e.Key, out var o) ? o : Load(e.Key, e.Value)).ToList();
        r.AddRange(New.Where(o => t.IsInstanceOfType(o) && !r.Contains(o)));
        return r.Where(o => CriteriaOperator.Fit(c, o)).Cast<object>().ToList();
    }
    PersistentBase Load(object key, (Type T, Dictionary<string, object> V) r) {
        L++;
        try { var o = (PersistentBase)Activator.CreateInstance(r.T, this); Map[key] = o; Read(o, r.V); return o; } finally { L--; }
    }
    void Read(PersistentBase o, Dictionary<string, object> v) {
        L++;
        try {
            foreach (var p in Members(o.GetType()))
                if (!v.TryGetValue(p.Name, out var x)) { }
                else if (IsColl(p.PropertyType)) {
                    var c = (IList)p.GetValue(o); c.Clear();
                    foreach (var e in ((List<object>)x).Select(k => GetObjectByKey(p.PropertyType.GetGenericArguments()[0], k)).Where(e => e != null)) c.Add(e);
                }
                else p.SetValue(o, typeof(PersistentBase).IsAssignableFrom(p.PropertyType) ? GetObjectByKey(p.PropertyType, x) : x);
        } finally { L--; }
    }
    internal void Commit() {
        foreach (var o in New.Concat(Dirty).Distinct().ToList())
            S[Key(o)] = (o.GetType(), Members(o.GetType()).ToDictionary(p => p.Name, p => {
                var x = p.GetValue(o);
                return IsColl(p.PropertyType) ? ((IEnumerable)x).Cast<object>().Select(Key).ToList() : x is PersistentBase ? Key(x) : x;
            }));
        New.Clear(); Dirty.Clear();
    }
    internal void Refresh() {
        New.Clear(); Dirty.Clear();
        foreach (var e in Map.ToList()) if (S.TryGetValue(e.Key, out var r)) Read(e.Value, r.V); else Map.Remove(e.Key);
    }
}

public abstract class PersistentBase : INotifyPropertyChanged {
    readonly Dictionary<string, object> cols = new Dictionary<string, object>();
    protected PersistentBase(Session session) { Session = session; if (session.L == 0) { session.Add(this); AfterConstruction(); } }
    public Session Session { get; }
    protected bool IsLoading => Session.L > 0;
    public virtual void AfterConstruction() { }
    public event PropertyChangedEventHandler PropertyChanged;
    protected void OnChanged(string propertyName, object oldValue, object newValue) {
        Session.Change(this, propertyName, oldValue, newValue);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue) {
        if (Equals(propertyValueHolder, newValue)) return false;
        var old = propertyValueHolder; propertyValueHolder = newValue;
        OnChanged(propertyName, old, newValue);
        return true;
    }
    protected XPCollection<T> GetCollection<T>(string propertyName) =>
        (XPCollection<T>)(cols.TryGetValue(propertyName, out var c) ? c : cols[propertyName] = new XPCollection<T>(Session, this, propertyName));
}

public abstract class XPBaseObject : PersistentBase { protected XPBaseObject(Session session) : base(session) { } }
public abstract class XPCustomObject : XPBaseObject { protected XPCustomObject(Session session) : base(session) { } }

// A member collection marks its owner changed and sets the associated reference of the objects added or removed.
public class XPCollection<T> : BindingList<T> {
    readonly PersistentBase own; readonly PropertyInfo mem;
    public XPCollection(Session session) : this(session, null) { }
    public XPCollection(Session session, CriteriaOperator criteria) { Session = session; foreach (var o in session.Get(typeof(T), criteria)) Items.Add((T)o); }
    internal XPCollection(Session session, PersistentBase owner, string member) { Session = session; own = owner; mem = owner.GetType().GetProperty(member); }
    public Session Session { get; }
    protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Sync(item, own); }
    protected override void RemoveItem(int index) { var x = this[index]; base.RemoveItem(index); Sync(x, null); }
    void Sync(T x, object v) {
        if (own == null || Session.L > 0) return;
        Session.Dirty.Add(own);
        var q = Session.Partner(x.GetType(), mem);
        if (q != null && !Session.IsColl(q.PropertyType) && q.GetValue(x) != v && (v != null || q.GetValue(x) == own)) q.SetValue(x, v);
    }
}
}

namespace DevExpress.Persistent.BaseImpl {
public class BaseObject : DevExpress.Xpo.XPCustomObject {
    Guid oid = Guid.NewGuid();
    public BaseObject(DevExpress.Xpo.Session session) : base(session) { }
    public Guid Oid { get => oid; set => SetPropertyValue(nameof(Oid), ref oid, value); }
}
}

namespace DevExpress.Persistent.Base {
public sealed class EditorAliasAttribute : Attribute { public EditorAliasAttribute(string alias) { Alias = alias; } public string Alias { get; } }
}
