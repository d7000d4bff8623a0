using System;
using System.Globalization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace PelriNo.BO.Maint
{
    // A named system setting.
    public class SystemData : SysaVelBaseObject
    {
        public SystemData(Session session) : base(session) { }

        public string Name { get => Get<string>(); set => Set(value); }
        public string Value { get => Get<string>(); set => Set(value); }

        // The setting's value converted to T; the default when it is missing or does not convert.
        public static T GetSystemData<T>(Session session, string name, T defaultValue)
        {
            SystemData data = session.FindObject<SystemData>(new BinaryOperator("Name", name));
            try
            {
                return string.IsNullOrEmpty(data?.Value) ? defaultValue : (T)Convert.ChangeType(data.Value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (SystemException)
            {
                return defaultValue;
            }
        }
    }
}
