/*
 * Component holding a Constants.BattlePosition value in its field con.
 */
using mercApp.models;
using UnityEngine;

namespace battle.defense
{
    public class DefensePositionController : MonoBehaviour
    {
        public Constants.BattlePosition con;
    }
}
