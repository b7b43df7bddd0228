/*
 * Battle controller for town battles, with start, play and defense views. HideViews runs before
 * each Show method, so only the returned view is left active. The camera is set to
 * STATE_BATTLE_START and is then moved with PanTo to the middle and end states.
 */
using battle.defense;
using battle.play;
using battle.start;
using mercApp.core;
using mercApp.town;

namespace battle
{
    public class TownBattleController : ABattleController
    {
        public BattleStartController battleStart;
        public BattlePlayController battlePlay;
        public BattleDefenseController battleDefense;

        public override BattleStartController ShowStart()
        {
            HideViews();
            battleStart.SetActive(true);
            return battleStart;
        }
        
        public override BattlePlayController ShowPlay()
        {
            HideViews();
            battlePlay.SetActive(true);
            return battlePlay;
        }

        /// <summary>
        /// This is not an override, because only this controller has a defense view. Callers must
        /// hold a TownBattleController to reach it.
        /// </summary>
        public BattleDefenseController ShowDefense()
        {
            HideViews();
            battleDefense.gameObject.SetActive(true);
            return battleDefense;
        }

        public override void HideViews()
        {
            battlePlay.SetActive(false);
            battleStart.SetActive(false);
            // The defense view is hidden here too, so switching between any two of the three views
            // never leaves two of them active.
            battleDefense.SetActive(false);
        }
        
        public override void Clear()
        {
            RemoveAllUnits();
        }

        /// <summary>
        /// True while any of the three views is shown.
        /// </summary>
        public override bool IsActive()
        {
            return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf || battleDefense.gameObject.activeSelf;
        }

        public override void ResetCamera()
        {
            view.GetCamera().SetState(TownCameraController.STATE_BATTLE_START);
        }
        
        /// <summary>
        /// Uses PanTo rather than the SetState call in ResetCamera, moving toward
        /// STATE_BATTLE_MIDDLE.
        /// </summary>
        public override void PanCameraToMiddle()
        {
            view.GetCamera().PanTo(TownCameraController.STATE_BATTLE_MIDDLE);
        }

        public override void PanCameraToEnd()
        {
            view.GetCamera().PanTo(TownCameraController.STATE_BATTLE_END);
        }
        
        public override float GetUnitsRunToPositionDuration()
        {
            // Sum of three fixed parts, 6.7 in total.
            return 1.5f + 4f + 1.2f;
        }
    }
}
