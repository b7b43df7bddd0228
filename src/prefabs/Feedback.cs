/*
 * Queues popups and shows them one at a time. Listen subscribes once to server events, and each
 * event clones the matching popup prefab found in the scene into a hidden holder, initialises the
 * clone and queues it. Show activates the next queued popup beside its prefab, unless a popup is
 * already current or an animated overlay exists. Next destroys the current popup and moves on, so
 * each popup needs Next to be called when it is done. Messages and tutorial chains feed the same
 * queue, and prefabs are cached by type.
 */
using System;
using System.Collections.Generic;
using mercApp.core.serverEvent;
using mercApp.tutorial;
using prefabs.ui.overlay.animated;
using UnityEngine;
using Object = UnityEngine.Object;

namespace prefabs {
    public static class Feedback {
        /// <summary>
        /// One prefab per concrete popup type, found in the scene. Its parent is where the clones
        /// are shown.
        /// </summary>
        private static readonly Dictionary<Type, AbstractFeedback> _prefabs = new Dictionary<Type, AbstractFeedback>();
        private static readonly Queue<AbstractFeedback> _queue = new Queue<AbstractFeedback>();
        /// <summary>
        /// The popup on screen, or null when none is showing.
        /// </summary>
        private static AbstractFeedback _current;
        /// <summary>
        /// Inactive holder for popups that wait in the queue.
        /// </summary>
        private static Transform _waiting;
        /// <summary>
        /// Guards against subscribing twice, which would queue each event's popup twice.
        /// </summary>
        private static bool _listening;

        public static void Listen() {
            if (_listening) {
                return;
            }
            _listening = true;
            HappeningWinEvent.On += e => Add(Prefab<HappeningWinFeedback>(), e);
            NewFacebookFriendEvent.On += e => Add(Prefab<NewFacebookFriendFeedback>(), e);
            OutpostRobbedEvent.On += e => Add(Prefab<OutpostRobbedFeedback>(), e);
            OutpostRobberyEvent.On += e => Add(Prefab<OutpostRobberyFeedback>(), e);
            TransportPatrolEvent.On += e => Add(Prefab<PatrolFeedback>(), e);
            TransportRazziaEvent.On += e => Add(Prefab<RazziaFeedback>(), e);
            TransportBlockEvent.On += e => Add(Prefab<TransportBlockFeedback>(), e);
            QuestDailyEvent.On += e => Add(Prefab<QuestDailyFeedback>(), e);
            QuestEvent.On += e => Add(Prefab<QuestFeedback>(), e);
            RankUpEvent.On += e => Add(Prefab<RankUpFeedback>(), e);
            UnlockChallengeEvent.On += e => Add(Prefab<UnlockChallengeFeedback>(), e);
            UnlockUnitEvent.On += e => Add(Prefab<UnlockUnitFeedback>(), e);
            UserHofEvent.On += e => Add(Prefab<UserHofFeedback>(), e);
            XmasRewardEvent.On += e => Add(Prefab<XmasRewardFeedback>(), e);
            XmasTokenEvent.On += e => Add(Prefab<XmasTokenFeedback>(), e);
            BattleStartEvent.On += e => Add(Prefab<UnderAttackFeedback>(), e);
        }

        public static TutorialChain AddTutorialStep(ATutorialStep step) {
            return new TutorialChain().AddTutorialStep(step);
        }

        public static void Show() {
            // Showing is blocked while a popup is current or any animated overlay exists; a later
            // Show or Next call resumes it.
            if (_current != null || Object.FindObjectOfType<AnimatedOverlayController>() != null) {
                return;
            }
            // The loop skips queued entries that compare to null, such as a null returned by
            // InitFromEvent or a popup destroyed while waiting.
            while (_current == null && _queue.Count > 0) {
                _current = _queue.Dequeue();
            }
            if (_current != null) {
                // Moving the popup out of the inactive holder, under its prefab's parent, makes it
                // visible. The false argument keeps its local position, rotation and scale.
                _current.transform.SetParent(_prefabs[_current.GetType()].transform.parent, false);
                _current.gameObject.SetActive(true);
            }
        }

        public static void Next() {
            if (_current != null) {
                // Unity destroys the object at the end of the frame, but _current is cleared now
                // so Show can pick the next popup at once.
                Object.Destroy(_current.gameObject);
                _current = null;
            }
            Show();
        }

        private static T Prefab<T>() where T : AbstractFeedback {
            AbstractFeedback prefab;
            // The scene is searched again when the type has no entry or the cached object has been
            // destroyed, since a destroyed Unity object compares equal to null.
            if (!_prefabs.TryGetValue(typeof(T), out prefab) || prefab == null) {
                // The true argument includes inactive objects, so prefabs kept hidden in the scene
                // are still found.
                _prefabs[typeof(T)] = prefab = Object.FindObjectOfType<T>(true);
            }
            return (T)prefab;
        }

        public static void Message(string text) {
            var prefab = Prefab<MessageFeedback>();
            // Cloned under the hidden holder so it stays invisible until Show moves it.
            var popup = Object.Instantiate(prefab, Waiting());
            popup.SetData(text, null);
            Enqueue(popup);
        }

        /// <summary>
        /// A popup waits under an inactive holder, so one that activates itself in its init stays
        /// hidden and silent until Show moves it beside its prefab.
        /// </summary>
        private static void Add<TEvent>(AbstractFeedback<TEvent> prefab, TEvent e) where TEvent : IServerEvent {
            Enqueue(Object.Instantiate(prefab, Waiting()).InitFromEvent(e));
        }

        private static Transform Waiting() {
            if (_waiting == null) {
                // Created lazily, and created again if the old holder was destroyed, for example
                // by loading a scene.
                _waiting = new GameObject("waiting feedback").transform;
                _waiting.gameObject.SetActive(false);
            }
            return _waiting;
        }

        private static void Enqueue(AbstractFeedback popup) {
            _queue.Enqueue(popup);
            // Every enqueue tries to show at once, so a popup appears immediately when nothing
            // else is showing.
            Show();
        }

        /// <summary>
        /// Collects tutorial steps through chained AddTutorialStep calls; MaybeShowTutorial then
        /// queues a popup for each step that qualifies.
        /// </summary>
        public class TutorialChain {
            private readonly List<ATutorialStep> _steps = new List<ATutorialStep>();

            public TutorialChain AddTutorialStep(ATutorialStep step) {
                _steps.Add(step);
                return this;
            }

            public void MaybeShowTutorial() {
                foreach (var step in _steps) {
                    // Because of short-circuiting, Init runs only for steps not yet completed, and
                    // a step whose Init returns false gets no popup. One call can queue several
                    // steps.
                    if (!step.IsCompleted() && step.Init()) {
                        var prefab = Prefab<TutorialFeedback>();
                        var popup = Object.Instantiate(prefab, Waiting());
                        popup.SetData(step);
                        Enqueue(popup);
                    }
                }
            }
        }
    }
}
