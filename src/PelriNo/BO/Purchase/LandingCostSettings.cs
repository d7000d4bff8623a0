using DevExpress.Xpo;

namespace PelriNo.BO.Purchase
{
    // ApplyTo names the cost field (CostA..CostD) the setting is for.
    public class LandingCostSettings : SysaVelBaseObject
    {
        public LandingCostSettings(Session session) : base(session) { }

        public string ApplyTo { get => Get<string>(); set => Set(value); }
        public string Description { get => Get<string>(); set => Set(value); }
        public bool IsEnabled { get => Get<bool>(); set => Set(value); }
    }
}
