using System;
using PelriNo.Purchase.Module.Win;
using SYSAVEL.ERP.Win;

namespace Example
{
    // The host's part: creates the ERP's application, adds the purchase module and starts it.
    static class Program
    {
        [STAThread]
        static void Main()
        {
            SysaVelWinApplication application = new SysaVelWinApplication();
            application.Modules.Add(new PurchaseWinModule());
            application.Setup();
            application.Start();
        }
    }
}
