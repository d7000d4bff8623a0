/*
 * Four landing costs, CostA to CostD, each stored beside its proportional amount, as plain
 * decimals with no calculation here. These Cost names match the fields whose visibility the
 * landing cost list controller sets.
 */
using DevExpress.Xpo;
using PelriNo.BO;

namespace PelriNo.Purchase.BO
{
    public class ProportionalOfLandingCost : SysaVelBaseObject
    {
        public ProportionalOfLandingCost(Session session) : base(session) { }

        public decimal CostA { get => Get<decimal>(); set => Set(value); }
        public decimal CostAProportional { get => Get<decimal>(); set => Set(value); }
        public decimal CostB { get => Get<decimal>(); set => Set(value); }
        public decimal CostBProportional { get => Get<decimal>(); set => Set(value); }
        public decimal CostC { get => Get<decimal>(); set => Set(value); }
        public decimal CostCProportional { get => Get<decimal>(); set => Set(value); }
        public decimal CostD { get => Get<decimal>(); set => Set(value); }
        public decimal CostDProportional { get => Get<decimal>(); set => Set(value); }
    }
}
