/*
 * Shows only the direct child models whose name equals the step's model and hides every other
 * child.
 */
using UnityEngine;

namespace prefabs.battleGuide {
    public class BattleGuideContent3D : MonoBehaviour {
        public void Refresh(BattleGuideScenario.Step step) {
            foreach (Transform model in transform) {
                model.gameObject.SetActive(model.name == step.model);
            }
        }
    }
}
