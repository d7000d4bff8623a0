/*
 * One stored row of mail-sending settings, tied to a user by SystemUserId. It holds the server,
 * port, SSL flag and credentials as plain properties with no logic of their own.
 */
using System;
using DevExpress.Xpo;

namespace PelriNo.BO.UserSetting
{
    public class UserEmailSettings : SysaVelBaseObject
    {
        public UserEmailSettings(Session session) : base(session) { }

        public Guid SystemUserId { get => Get<Guid>(); set => Set(value); }
        public string SmtpServer { get => Get<string>(); set => Set(value); }
        public int SmtpPort { get => Get<int>(); set => Set(value); }
        public bool EnableSsl { get => Get<bool>(); set => Set(value); }
        public string UserName { get => Get<string>(); set => Set(value); }
        public string Password { get => Get<string>(); set => Set(value); }
    }
}
