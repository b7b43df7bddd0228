using UnityEngine;

namespace battle.play
{
    /// <summary>
    /// Playback screen of the battle battleID.
    /// </summary>
    public class BattlePlayController : MonoBehaviour
    {
        public int battleID;
    }
}
