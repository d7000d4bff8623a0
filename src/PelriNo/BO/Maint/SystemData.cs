/*
 * Named settings stored as text rows and read back by name as a typed value.
 */
using System;
using System.Globalization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace PelriNo.BO.Maint
{
    public class SystemData : SysaVelBaseObject
    {
        public SystemData(Session session) : base(session) { }

        public string Name { get => Get<string>(); set => Set(value); }
        public string Value { get => Get<string>(); set => Set(value); }

        public static T GetSystemData<T>(Session session, string name, T defaultValue)
        {
            string value = session.FindObject<SystemData>(new BinaryOperator("Name", name))?.Value;
            try
            {
                // Conversion uses the invariant culture, so "1.5" reads as 1.5 whatever the user's
                // locale. A missing row, null or empty text, and text that fails to convert, such
                // as "abc" as an int, all return defaultValue.
                return string.IsNullOrEmpty(value) ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (SystemException)
            {
                return defaultValue;
            }
        }
    }
}
