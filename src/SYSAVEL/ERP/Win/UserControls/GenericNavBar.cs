/*
 * A strip of three top-docked buttons for Close, Save and Inquiry; clicking one executes the
 * BaseAction assigned to it.
 */
using System.Windows.Forms;
using PelriNo.Modules.BaseForms;

namespace SYSAVEL.ERP.Win.UserControls
{
    public class GenericNavBar : UserControl
    {
        // Top-docked: the last added is on top.
        public GenericNavBar()
        {
            NavItemClose = AddItem("Close");
            NavItemSave = AddItem("Save");
            NavItemInquiry = AddItem("Inquiry");
        }

        public NavItem NavItemClose { get; }
        public NavItem NavItemSave { get; }
        public NavItem NavItemInquiry { get; }
        public Control DockParent { get; set; }

        NavItem AddItem(string text)
        {
            // Names are NavItem plus the text, e.g. NavItemSave.
            var item = new NavItem { Name = "NavItem" + text, Text = text, Dock = DockStyle.Top, Height = 32 };
            Controls.Add(item);
            return item;
        }
    }

    public class NavItem : Button
    {
        /// <summary>
        /// With no Action assigned, a click does nothing.
        /// </summary>
        public NavItem() { Click += (s, e) => Action?.Execute(this, e); }

        public BaseAction Action { get; set; }
    }
}
