/*
 * Makes a horse idle at random. A promise timer, ticked every frame, waits 5 to 15 before firing
 * one of two animator triggers. The first wait starts in Start, and each animation exit reported
 * through IAnimationExitListener schedules the next, so the cycle repeats.
 */
using UnityEngine;
using RSG;
using mercApp.animations;

namespace mercApp.town.props
{
    public class HorseController : MonoBehaviour, IAnimationExitListener
    {
        public Animator animator;

        private static readonly int ANIMATOR_LOOK_AROUND = Animator.StringToHash("lookAround");
        private static readonly int ANIMATOR_MOVING = Animator.StringToHash("moving");

        private readonly IPromiseTimer _promiseTimer = new PromiseTimer();
        
        private void Update()
        {
            // Promise waits only advance here, so they pause while this component is disabled.
            _promiseTimer.Update(Time.deltaTime);
        }

        private void Start()
        {
            WaitAndStartNextAnimation().Done();
        }

        public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            WaitAndStartNextAnimation().Done();
        }

        private IPromise WaitAndStartNextAnimation()
        {
            // The wait length is picked again for every cycle.
            return _promiseTimer.WaitFor(Random.Range(5f, 15f)).Then(HandleNextAnimation);
        }

        private void HandleNextAnimation()
        {
            // Integer Random.Range excludes its upper bound and returns 1 or 2. A 2 picks
            // lookAround and a 1 picks moving, each with even odds.
            animator.SetTrigger(Random.Range(1, 3) > 1 ? ANIMATOR_LOOK_AROUND : ANIMATOR_MOVING);
        }
    }
}
