// Stand-in for DevExpress XPO: persistent objects, sessions over one in-memory store, collections, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.BaseImpl;

namespace DevExpress.Xpo {
public sealed class AssociationAttribute : Attribute { public AssociationAttribute(string name) { Name = name; } public string Name { get; } }
public sealed class NonPersistentAttribute : Attribute { }

// Snapshots of persistent member values by key: references as keys, collections as key lists.
class Store : Dictionary<object, (Type T, Dictionary<string, object> V)> { }

public class Session {
    internal readonly Store S; internal int L;
    internal readonly Dictionary<object, PersistentBase> Map = new Dictionary<object, PersistentBase>();
    internal readonly List<PersistentBase> New = new List<PersistentBase>();
    internal readonly HashSet<PersistentBase> Dirty = new HashSet<PersistentBase>();
    internal event Action<object, string, object, object> Changed;
    internal Session(Store s) { S = s; }

    internal static bool IsColl(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(XPCollection<>);
    internal static PropertyInfo[] Members(Type t) => XType.Get(t).Pm;
    internal static object Key(object o) => (o as BaseObject)?.Oid;
    static string An(PropertyInfo p) => p?.GetCustomAttribute<AssociationAttribute>()?.Name;
    internal static PropertyInfo Partner(Type other, PropertyInfo p) { var a = An(p); return a == null ? null : Members(other).FirstOrDefault(q => An(q) == a); }

    internal void Add(PersistentBase o) { New.Add(o); Map[Key(o)] = o; }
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
        if (!Map.ContainsKey(key) && S.TryGetValue(key, out var r)) Read(key, r);
        return Map.TryGetValue(key, out var o) && t.IsInstanceOfType(o) ? o : null;
    }
    public T FindObject<T>(CriteriaOperator criteria) => (T)Get(typeof(T), criteria).FirstOrDefault();
    internal List<object> Get(Type t, CriteriaOperator c) => S.Keys.Where(k => t.IsAssignableFrom(S[k].T)).ToList().Select(k => GetObjectByKey(t, k))
        .Concat(New.Where(t.IsInstanceOfType)).Distinct().Where(o => CriteriaOperator.Fit(c, o)).ToList();
    void Read(object k, (Type T, Dictionary<string, object> V) r) {
        L++;
        try {
            var o = Map.TryGetValue(k, out var x) ? x : Map[k] = (PersistentBase)Activator.CreateInstance(r.T, this);
            foreach (var p in Members(r.T))
                if (!r.V.TryGetValue(p.Name, out var v)) { }
                else if (IsColl(p.PropertyType)) {
                    var c = (IList)p.GetValue(o); c.Clear();
                    foreach (var e in ((List<object>)v).Select(i => GetObjectByKey(typeof(object), i)).Where(e => e != null)) c.Add(e);
                }
                else p.SetValue(o, typeof(PersistentBase).IsAssignableFrom(p.PropertyType) ? GetObjectByKey(p.PropertyType, v) : v);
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
        foreach (var k in Map.Keys.ToList()) if (S.TryGetValue(k, out var r)) Read(k, r); else Map.Remove(k);
    }
}

public abstract class PersistentBase : INotifyPropertyChanged {
    readonly Dictionary<string, object> cols = new Dictionary<string, object>();
    protected PersistentBase(Session session) { Session = session; if (session.L == 0) { session.Add(this); AfterConstruction(); } }
    public Session Session { get; }
    public virtual void AfterConstruction() { }
    public event PropertyChangedEventHandler PropertyChanged;
    protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue) {
        if (Equals(propertyValueHolder, newValue)) return false;
        var old = propertyValueHolder; propertyValueHolder = newValue;
        Session.Change(this, propertyName, old, newValue);
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        return true;
    }
    protected XPCollection<T> GetCollection<T>(string propertyName) =>
        (XPCollection<T>)(cols.TryGetValue(propertyName, out var c) ? c : cols[propertyName] = new XPCollection<T>(Session, this, propertyName));
}

// A member collection marks its owner changed and sets the associated reference of the objects added or removed.
public class XPCollection<T> : BindingList<T> {
    readonly PersistentBase own; readonly PropertyInfo mem;
    /// <summary>
    /// In this stub the matching objects are read once, in the constructor, while an XPO collection
    /// loads them lazily on first access and can reload them.
    /// </summary>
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
public class BaseObject : DevExpress.Xpo.PersistentBase {
    Guid oid = Guid.NewGuid();
    public BaseObject(DevExpress.Xpo.Session session) : base(session) { }
    public Guid Oid { get => oid; set => SetPropertyValue(nameof(Oid), ref oid, value); }
}
}

namespace DevExpress.Persistent.Base {
public sealed class EditorAliasAttribute : Attribute { public EditorAliasAttribute(string alias) { Alias = alias; } public string Alias { get; } }
}
