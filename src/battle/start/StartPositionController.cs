/*
 * Component holding a Constants.BattlePosition value in its field con.
 */
using mercApp.models;
using UnityEngine;

namespace battle.start
{
    public class StartPositionController : MonoBehaviour
    {
        public Constants.BattlePosition con;
    }
}
