using mercApp.models;
using mercApp.models.types;
using prefabs;

namespace battle.start
{
    /// <summary>
    /// Attack set-up screen against its target.
    /// </summary>
    public class BattleStartController : AUnitSetupController<StartPositionController>
    {
        public BattleTargetModel target;
        public readonly BoosterController boosters = new BoosterController();

        protected override string unitClass
        {
            get { return UnitClass.BATTLE.clazz; }
        }

        /// <summary>
        /// Called via unity event when a position is tapped.
        /// </summary>
        public void OnPositionClick(StartPositionController position)
        {
            Window.Show<BattleStartUnitPage>(p => p.SetData(this, position, GetUnit(position), GetFreeUnits()));
        }

        /// <summary>
        /// Called via unity event when a booster button is tapped.
        /// </summary>
        public void OnBoosterClick(string boosterType)
        {
            boosters.ShowBoosterPage(Models.con.boosterItems[boosterType]);
        }
    }
}
