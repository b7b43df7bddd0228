/*
 * Drives a small panel that points the user to the next step of a fixed set of tutorial quests. On
 * every User change it hides the panel. Unless the intro is running, it then shows the panel for
 * the first quest in QUEST_IDS that the user has, and Refresh sets the caption, the objective text
 * and the action for the button. If the user has none of those quests, the handler unsubscribes
 * itself, so the panel stays hidden for the rest of this object's life.
 */
using mercApp.core;
using mercApp.core.actions;
using mercApp.models;
using prefabs;
using scene;
using scene.ui;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace mercApp.tutorial {
	
	public class QuestTutorialController : MonoBehaviour {
		
		[SerializeField] private Text _caption;
		[SerializeField] private Text _objective;
		[SerializeField] private Button _button;
		
		/// <summary>
		/// Set by Refresh; it stays null until a quest has been shown, and until then clicks do
		/// nothing.
		/// </summary>
		private Action _currentAction;
		
		private void Awake() {
			_button.onClick.AddListener(OnButtonClick);
			ChangeEventSource<User>.Changed += OnUserChanged;
		}

		private void OnDestroy() {
			ChangeEventSource<User>.Changed -= OnUserChanged;
		}
		
		public void ShowPvp() {
			// ActionButton wraps the panel's button for this request. An active duel battle opens
			// the battle view directly; otherwise the PvP details page opens. Objective 24 in
			// OBJECTIVE_ACTIONS reaches this method.
			new GetDuelOpponent(new ActionButton(_button)).Run(result => {
				if (result.duel.IsBattleActive()) {
					Controllers.battle.ShowBattlePlay(result.duel.GetActiveBattle().battleID);
				} else {
					Window.Show<PvPDetailsPage>(p => p.UpdateData(result.duel));
				}
			});
		}
		
		private void OnButtonClick() {
			if (_currentAction != null) {
				_currentAction();
			}
		}
		
		private void OnUserChanged() {
			gameObject.SetActive(false);
			_button.enabled = false;
			// Returning here keeps the subscription, so the panel is checked again on the next
			// change after the intro.
			if (GameController.instance.intro.IsRunning()) {
				return;
			}
			// The order of QUEST_IDS sets priority: if the user has both quest 21 and quest 24,
			// only 21 is shown.
			foreach (var qid in QUEST_IDS) {
				var quest = Array.Find(Models.user.quests, q => q.questID == qid);
				if (quest == null) {
					continue;
				}
				Refresh(quest);
				gameObject.SetActive(true);
				_button.enabled = true;
				return;
			}
			ChangeEventSource<User>.Changed -= OnUserChanged;
		}
		
		private void Refresh(User.UserQuest quest) {
			_caption.text = Models.i18n.Get("quest." + quest.questID);
			if (quest.completed) {
				_caption.color = _readyColor;
				_objective.text = Models.i18n.Get("get_your_quest_reward");
				_currentAction = Fullscreen.Show<Quests>;
			} else {
				var objective = quest.GetNextObjective();
				_caption.color = _defaultColor;
				_objective.text = objective.description;
				// The objective's ID must be a key of OBJECTIVE_ACTIONS, or the dictionary indexer
				// throws KeyNotFoundException.
				_currentAction = OBJECTIVE_ACTIONS[objective.objectiveID];
			}
		}

		private static readonly Color _defaultColor = new Color32(235, 235, 235, 255);
		private static readonly Color _readyColor = new Color32(74, 255, 33, 255);
		
		private static readonly int[] QUEST_IDS = new int[] {20, 21, 22, 24};
		
		private static readonly Dictionary<int, Action> OBJECTIVE_ACTIONS = new Dictionary<int, Action> {
			{20, () => Window.Show<BuildingUpgradePage>(p => p.SetType("housing"))},
            {21, () => Window.Show<BuildingUpgradePage>(p => p.SetType("butcher"))},
            {25, () => Window.Show<BuildingUpgradePage>(p => p.SetType("main"))},
            {24, () => Controllers.questTutorial.ShowPvp()},
            {22, () => Controllers.map.ShowIterationRegion()},
            {26, () => Fullscreen.Show<OutpostsPageController>()},
            {27, () => Window.Show<BuildingUpgradePage>(p => p.SetType(Models.map.GetFirstAssignedOutpostType()))},
            {28, () => Fullscreen.Show<OutpostsPageController>(p => p.SetType(Models.map.GetFirstAssignedOutpostType()))},
            {29, () => Fullscreen.Show<OutpostsPageController>(p => p.SetType(Models.map.GetFirstAssignedOutpostType()))},
            {36, () => Window.Show<BuildingUpgradePage>(p => p.SetType("barracks"))},
            {38, () => Window.Show<BuildingUpgradePage>(p => p.SetType("shootingrange"))},
            {39, () => UiController.headUpDisplay.ShowDefense()},
            {40, () => Fullscreen.Show<Training>()},
		};
		
	}
	
}
