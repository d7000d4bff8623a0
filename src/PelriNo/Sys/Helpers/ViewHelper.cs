/*
 * Creates a form of the requested type, shows it without waiting, and returns it.
 */
using System.Windows.Forms;

namespace PelriNo.Sys.Helpers
{
    public static class ViewHelper
    {
        public static T ShowForm<T>(string parameter) where T : Form, new()
        {
            var form = new T();
            form.Show();
            return form;
        }
    }
}
