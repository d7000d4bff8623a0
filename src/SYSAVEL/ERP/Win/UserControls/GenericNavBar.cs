using System;
using System.Windows.Forms;
using PelriNo.Modules.BaseForms;

namespace SYSAVEL.ERP.Win.UserControls
{
    public class GenericNavBar : UserControl
    {
        public GenericNavBar()
        {
            // Top-docked items stack from the last added, so Inquiry ends on top and Close at the bottom.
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
            NavItem item = new NavItem { Name = "NavItem" + text, Text = text, Dock = DockStyle.Top, Height = 32 };
            Controls.Add(item);
            return item;
        }
    }

    public class NavItem : Button
    {
        public BaseAction Action { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Action?.Execute(this, e);
        }
    }
}
