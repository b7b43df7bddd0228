/*
 * Picks a building's intact or ruined model from its level: a level above zero shows built, and
 * zero or below shows ruin, so exactly one of them is active.
 */
using UnityEngine;

namespace mercApp.town
{
    public class SimpleBuildingController : MonoBehaviour
    {
        public GameObject built;
        public GameObject ruin;

        public void SetLevel(int level)
        {
            built.SetActive(level > 0);
            ruin.SetActive(level <= 0);
        }
    }
}
