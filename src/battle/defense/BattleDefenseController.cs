using prefabs;

namespace battle.defense
{
    /// <summary>
    /// Town defence set-up screen.
    /// </summary>
    public class BattleDefenseController : AUnitSetupController<DefensePositionController>
    {
        protected override string unitClass
        {
            get { return "defense"; }
        }

        /// <summary>
        /// Called via unity event when a position is tapped.
        /// </summary>
        public void OnPositionClick(DefensePositionController position)
        {
            Window.Show<BattleDefenseUnitPage>(p => p.SetData(this, position, GetUnit(position), GetFreeUnits()));
        }
    }
}
