using System.Linq;
using mercApp.models;
using UnityEngine;

namespace battle
{
    /// <summary>
    /// A set-up screen whose positions (its children) each hold at most one unit stack, spawned as
    /// a child of the position. At most the town's units of unitClass can be placed in total.
    /// </summary>
    public abstract class AUnitSetupController<TPosition> : MonoBehaviour where TPosition : Component
    {
        protected abstract string unitClass { get; }

        public bool IsTypeAssigned(string unitType)
        {
            return GetComponentsInChildren<UnitController>(true).Any(unit => unit.model.type == unitType);
        }

        /// <summary>
        /// Stores the page's choice for a position; amount 0 removes the position's units.
        /// </summary>
        public void OnUnitPageSubmit(TPosition position, string unitType, int amount)
        {
            var unit = GetUnit(position);
            if (amount == 0) {
                Destroy(unit.gameObject);
                return;
            }
            if (!unit) {
                unit = new GameObject(unitType).AddComponent<UnitController>();
                unit.transform.SetParent(position.transform, false);
            }
            unit.model = new UnitController.UnitModel { type = unitType, amount = amount };
        }

        protected UnitController GetUnit(TPosition position)
        {
            return position.GetComponentInChildren<UnitController>(true);
        }

        protected int GetFreeUnits()
        {
            return Models.town.units[unitClass] - GetComponentsInChildren<UnitController>(true).Sum(unit => unit.model.amount);
        }
    }
}
