/*
 * Battle controller for special events, with only a start view and a play view. Showing one view
 * hides the other. The camera is put in the fixed special-event state, panning does nothing, and
 * the unit run-in duration is zero.
 */
using battle.play;
using battle.start;
using mercApp.core;
using mercApp.town;

namespace battle
{
    public class SpecialEventBattleController : ABattleController
    {
        public BattlePlayController battlePlay;
        public BattleStartController battleStart;

        /// <summary>
        /// Both views are hidden first, so at most one view is active once the chosen one is
        /// switched on.
        /// </summary>
        public override BattlePlayController ShowPlay()
        {
            HideViews();
            battlePlay.gameObject.SetActive(true);
            return battlePlay;
        }

        public override BattleStartController ShowStart()
        {
            HideViews();
            battleStart.gameObject.SetActive(true);
            return battleStart;
        }

        public override void HideViews()
        {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
        }

        public override void Clear()
        {
            RemoveAllUnits();
        }

        /// <summary>
        /// True while either view is shown, that is, between a Show call and the next HideViews.
        /// </summary>
        public override bool IsActive()
        {
            return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            view.GetCamera().SetState(TownCameraController.STATE_BATTLE_SPECIAL_EVENT);
        }
        
        /// <summary>
        /// Left empty, so the camera stays in the special-event state for every battle phase.
        /// </summary>
        public override void PanCameraToMiddle()
        {
        }

        public override void PanCameraToEnd()
        {
        }
        
        public override float GetUnitsRunToPositionDuration()
        {
            return 0;
        }
    }
}
