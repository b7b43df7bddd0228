/*
 * Abstract battle view. Subclasses supply the start and play screens, hiding and clearing, camera
 * moves and unit run timing, while the base holds the hosting view and two shared steps.
 * ShowBattlePlay switches instantly to the town's battle-play state for this controller and a
 * battle ID. RemoveAllUnits destroys every UnitController object below the controller.
 */
using battle.play;
using battle.start;
using mercApp.scene;
using mercApp.town;
using scene.transitions;
using UnityEngine;

namespace battle
{
    /// <summary>
    /// Battle view of a hosting view, with its start and play screens and the units placed on them.
    /// </summary>
    public abstract class ABattleController : MonoBehaviour
    {
        public AView view;

        public abstract BattleStartController ShowStart();
        public abstract BattlePlayController ShowPlay();
        public abstract void HideViews();
        public abstract void Clear();
        public abstract bool IsActive();
        public abstract void ResetCamera();
        public abstract void PanCameraToMiddle();
        public abstract void PanCameraToEnd();
        public abstract float GetUnitsRunToPositionDuration();

        public void ShowBattlePlay(int battleID)
        {
            Transitions.InstantTo(new TownController.BattlePlayState(this, battleID), null);
        }

        protected void RemoveAllUnits()
        {
            // Passing true includes inactive children, so hidden units are destroyed too.
            foreach (var unit in GetComponentsInChildren<UnitController>(true)) {
                Destroy(unit.gameObject);
            }
        }
    }
}
