using UnityEngine;

namespace battle
{
    /// <summary>
    /// A stack of units of one type placed on a battle position.
    /// </summary>
    public class UnitController : MonoBehaviour
    {
        public UnitModel model;

        public class UnitModel
        {
            public string type;
            public int amount;
        }
    }
}
