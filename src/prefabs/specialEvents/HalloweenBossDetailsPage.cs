/*
 * Shows the details of the Halloween boss sector. Each map change re-fetches the sector. A missing
 * sector leads to an error dialog and closing the page; an active battle opens that battle.
 * Otherwise the page shows the summed enemy units, the progress state and the money loot. The
 * start button builds a target with the scarecrow profile and moves to the Halloween battle start
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

using scene;
using scene.transitions;
using scene.audio;

using mercApp.models;
using mercApp.core;
using battle;
using mercApp.core.actions;
using System.Linq;
using mercApp.models.profiles;
using mercApp.town;


namespace prefabs.specialEvents {
    public class HalloweenBossDetailsPage : Page {
        public ResourceEntity money;

        public Button _btnStartBattle;
        public Text _txtUnitNum;
        public Slider progress;
        public Text progressText;

        private Map.BossSector _sector;

        /// <summary>
        /// Just stores the sector; the fields fill on the next map change. The start button depends
        /// on _sector having been set by this call or that handler.
        /// </summary>
        public void SetData(Map.BossSector sector)
        {
            _sector = sector;   
        }

        void OnEnable()
        {
            Map.Changed += OnMapChanged;
        }

        void OnDisable()
        {
            Map.Changed -= OnMapChanged;
        }

        public void OnMapChanged() {
            // The lookup overrides whatever SetData stored, so the page tracks the map's current
            // Halloween boss sector.
            _sector = Models.map.GetHalloweenBossSector();
            if (_sector == null) {
                Dialog.Ok(
                    Models.i18n.Get("error"), 
                    Models.i18n.Get("halloweenMap.alreadyLiberated")
                );

                Close();
                return;
            }

            // An active battle takes over and skips the detail fields entirely.
            if (_sector.IsBattleActive()) {
                scene.Controllers.battle.ShowBattlePlay(_sector.GetActiveBattle().battleID);
                return;
            }

            // Adds up every unit count in the sector, e.g. 10 and 5 gives "15", formatted with
            // group separators.
            _txtUnitNum.text = _sector.units.Values.Sum().ToString("N0");
            progress.value = _sector.state;
            progressText.text = _sector.state + "%";

            Ware loot = _sector.GetSectorLoot();
            money.SetValue(loot.money, true);
        }

        public void OnStartBattleClick()
        {
            Sound.BUTTON.Play();

            // Sector units and positions go straight into the target, keyed by the sector's ID.
            BattleTargetModel target = new BattleTargetModel(
                _sector.sectorID,
                new NpcProfile("scarecrow"),
                _sector.units,
                _sector.positions,
                "default"
            );
            
            Transitions.FadeAndPanTo (TownController.BattleStartState.Halloween (target));
        }

        public override string GetTitle() {
            return Models.i18n.Get ("HalloweenEvent.bossSector.title");
        }
    }
}
