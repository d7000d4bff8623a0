/*
 * User object bound to an XPO session that holds a login name, full name and email in the base
 * class's Get/Set storage; UserId exposes Oid.
 */
using System;
using DevExpress.Xpo;
using PelriNo.BO;

namespace PelriNo.Security.BO
{
    public class SysaVelUser : SysaVelBaseObject
    {
        public SysaVelUser(Session session) : base(session) { }

        public string UserName { get => Get<string>(); set => Set(value); }
        public string FullName { get => Get<string>(); set => Set(value); }
        public string Email { get => Get<string>(); set => Set(value); }
        public Guid UserId => Oid;
    }
}
