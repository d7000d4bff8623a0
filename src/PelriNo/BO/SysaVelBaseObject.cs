/*
 * Base for the stored business objects. Each property reads and writes a per-instance dictionary
 * keyed by the calling property's name, and Set also raises XPO's change notification under that
 * name. Items returns the XPO collection registered under the calling property's name, so a
 * collection property's name must match the member its association uses.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace PelriNo.BO
{
    // Set stores the value before SetPropertyValue reports the change, so handlers read the new value.
    public abstract class SysaVelBaseObject : BaseObject
    {
        readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

        protected SysaVelBaseObject(Session session) : base(session) { }

        /// <summary>
        /// A name that has never been set returns default(T): null, zero or false.
        /// </summary>
        protected T Get<T>([CallerMemberName] string name = null) => _Values.TryGetValue(name, out object value) ? (T)value : default(T);

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            T old = Get<T>(name);
            _Values[name] = value;
            SetPropertyValue(name, ref old, value);
        }

        protected XPCollection<T> Items<T>([CallerMemberName] string name = null) => GetCollection<T>(name);
    }
}
