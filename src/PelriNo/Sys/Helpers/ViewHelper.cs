using System.Windows.Forms;

namespace PelriNo.Sys.Helpers
{
    public static class ViewHelper
    {
        // Shows the form, not modal. None of this module's forms takes a parameter.
        public static T ShowForm<T>(string parameter) where T : Form, new()
        {
            T form = new T();
            form.Show();
            return form;
        }
    }
}
