/*
 * Reloads purchase invoice views after every save. It does this by attaching to the Save action of
 * the frame's ModificationsController while the controller is active and detaching when it is
 * deactivated.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;

namespace PelriNo.Purchase.Win.Controllers
{
    public class PurchaseInvoiceSaveController: ViewController
    {

        public PurchaseInvoiceSaveController()
            : base()
        {
            TargetObjectType = typeof(PelriNo.BO.Purchase.PurchaseInvoices);


        }



        protected override void OnActivated()
        {
            base.OnActivated();

            ModificationsController mc = Frame.GetController<ModificationsController>();

            if (mc != null)
            {
                mc.SaveAction.Executed += new EventHandler<ActionBaseEventArgs>(SaveAction_Executed);
            }
        }

        void SaveAction_Executed(object sender, ActionBaseEventArgs e)
        {
            // Runs after the save has executed and reloads the view's objects from the data store,
            // so the view shows the stored values.
            View.ObjectSpace.Refresh();
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            ModificationsController mc = Frame.GetController<ModificationsController>();
            // Detaching is needed because the Save action belongs to a controller shared by the
            // frame. Without it, each activation would add one more handler and the view would be
            // refreshed several times per save.
            if (mc != null) mc.SaveAction.Executed -= SaveAction_Executed;
            base.OnDeactivated();
        }

   
    }
}
