/*
 * Drives the head-up display's info panel, which shows one chat channel or the tracked quest and
 * slides open or closed through the HUD's animator. OnEnable picks a starting channel once and
 * subscribes to group, user, global-chat setting and broadcast events, and each change re-applies
 * the current section. Group-chat broadcasts set an icon or an arrow on the switch button,
 * depending on whether the panel is open and showing group chat.
 */
namespace prefabs.info {
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;
	using mercApp.core;
	using mercApp.core.actions;
	using mercApp.models;
	using mercApp.models.chat;
	using mercApp.models.types;
	using scene.audio;
	using scene.ui;
	using Chat = mercApp.models.types.Chat;

	public class InfoOverlay : MonoBehaviour {

		public Text header;
		public GameObject inactivePane;
		public Button reactivateButton;
		public InfoOverlayChatDisplay chatDisplay;
		public QuestTracker questTracker;
		public Image mcNotification;
		public Animator switchButton;

		private Animator _animator;
		private bool _isOpen;

		void Awake () {
			// The open and close states live on the HUD's animator, not on this object.
			_animator = UiController.headUpDisplay.GetComponent<Animator>();
		}

		void OnEnable () {
			// Channel none marks the first enable; later enables keep the previous channel.
			if(chatDisplay.IsChannel(Chat.Channel.none)) {
				chatDisplay.Init();
				if(Models.user.hasGroup) {
					SwitchToChannel(Chat.Channel.group);
				} else {
					SwitchToChannel(Chat.Channel.lang);
				}
			}

			Group.Changed += OnGroupChanged;
			User.Changed += OnUserChanged;
			Settings.CHAT_GLOBAL.Changed += OnChatGlobalChanged;
			OnChatGlobalChanged(Settings.CHAT_GLOBAL.IsEnabled());
			mercApp.models.chat.Chat.OnBroadcast += OnBroadcast;
		}

		void OnDisable () {
			Group.Changed -= OnGroupChanged;
			User.Changed -= OnUserChanged;
			Settings.CHAT_GLOBAL.Changed -= OnChatGlobalChanged;
			mercApp.models.chat.Chat.OnBroadcast -= OnBroadcast;
			// Closing here leaves _isOpen false, so a re-enabled overlay starts closed.
			CloseOverlay();
		}

		private void OnUserChanged() {
			Refresh();
		}

		/// <summary>
		/// A user who leaves the group while viewing group chat is moved to the global channel.
		/// </summary>
		private void OnGroupChanged() {
			if(chatDisplay.IsChannel(Chat.Channel.group)
			&& !Models.user.hasGroup) {
				SwitchToChannel(Chat.Channel.global);
			}
			Refresh();
		}

		private void Refresh() {
			if(chatDisplay.isActiveAndEnabled) {
				SwitchToChannel(chatDisplay.channel);
			} else {
				SwitchToTracker();
			}
		}

		private bool IsCurrentChannelAffectedBySetting() {
			return chatDisplay.IsChannel(Chat.Channel.global)
				|| chatDisplay.IsChannel(Chat.Channel.lang);
		}

		private void OnChatGlobalChanged(bool isEnabled) {
			// Only the global and lang channels are blocked by the setting; group chat never shows
			// the pane.
			inactivePane.SetActive(IsCurrentChannelAffectedBySetting() && !isEnabled);
		}

		private void SwitchToChannel(Chat.Channel channel) {
			questTracker.Hide();
			chatDisplay.Show();
			chatDisplay.SetChannel(channel);
			header.text = Models.i18n.Get("chat.channel." + channel);
			inactivePane.SetActive(IsCurrentChannelAffectedBySetting() && !Settings.CHAT_GLOBAL.IsEnabled());
			if(chatDisplay.IsChannel(Chat.Channel.group)){
				SetMCNotifications(false, false);
			}
		}

		private void SwitchToTracker() {
			var quest = Models.user.GetTrackedQuest();
			if(quest == null) {
				SwitchToChannel(Chat.Channel.global);
			} else {
				chatDisplay.Hide();
				// Header example: a quest with 2 of 5 objectives done shows its title followed by
				// (2/5).
				var completed = quest.objectives.Count(x => x.completed);
				var total = quest.objectives.Count();
				header.text = quest.GetCon().GetTitle() + " ("+completed+"/"+total+")" ;
				questTracker.Show();
				questTracker.SetData(quest);
			}
		}

		private void OnBroadcast(Message msg) {
			if(msg.chatType == Chat.Channel.group) {
				var isOverlayOpen = chatDisplay.isActiveAndEnabled;
				var isSameChannel = chatDisplay.IsChannel(Chat.Channel.group);
				// Closed panel: icon only. Open panel not showing group chat: arrow only. Open on
				// group chat: neither. Every message still reaches the chat display.
				SetMCNotifications(!_isOpen, (!isOverlayOpen || !isSameChannel) && _isOpen);
			}
			chatDisplay.UpdateWith(msg);
		}

		/// <summary>
		/// Cycles lang, global, group (only with a group), tracker (only with a tracked quest), then
		/// back to lang.
		/// </summary>
		public void SwitchSection() {
			if(chatDisplay.IsChannel(Chat.Channel.lang)) {
				SwitchToChannel(Chat.Channel.global);
			} else if(chatDisplay.IsChannel(Chat.Channel.global)
			&& Models.user.hasGroup) {
				SwitchToChannel(Chat.Channel.group);
			} else if(!questTracker.isActiveAndEnabled && Models.user.GetTrackedQuest() != null) {
				SwitchToTracker();
			} else {
				SwitchToChannel(Chat.Channel.lang);
			}
		}

		//ONCLICK METHODS

		public void OnJoinGlobalClick() {
			Sound.BUTTON.Play();
			Settings.CHAT_GLOBAL.SetValue(true);
			SwitchToChannel(Chat.Channel.global);
		}

		public void OnSwitchSectionClick () {
			Sound.BUTTON.Play();
			SwitchSection();
		}

		public void OnToggleClick() {
			Sound.BUTTON.Play();
			ToggleOverlay();
		}

		public void ToggleOverlay() {
			if(_isOpen) {
				DoCloseOverlay();
			} else {
				DoOpenOverlay();
			}
		}

		public void CloseOverlay() {
			if(_isOpen) {
				DoCloseOverlay();
			}
		}

		private void DoCloseOverlay () {
			// A pending arrow turns back into the icon when the panel closes, so unseen group
			// messages stay signalled.
			SetMCNotifications(switchButton.GetBool("animate"), false);
			_animator.Play("close");
			_isOpen = false;
		}

		private void DoOpenOverlay () {
			var isOverlayOpen = chatDisplay.isActiveAndEnabled;
			var isSameChannel = chatDisplay.IsChannel(Chat.Channel.group);
			// A shown icon becomes the arrow on opening, unless group chat is already visible.
			SetMCNotifications(false, mcNotification.gameObject.activeSelf && (!isSameChannel || !isOverlayOpen));
			_animator.Play("open");
			_isOpen = true;
		}

		public void SetMCNotifications(bool enableIcon, bool enableArrow) {
			// Without a group, both indicators are forced off.
			enableIcon = enableIcon && Models.user.hasGroup;
			enableArrow = enableArrow && Models.user.hasGroup;
			mcNotification.SetActive(enableIcon);
			switchButton.SetBool("animate", enableArrow);
		}
	}
}
