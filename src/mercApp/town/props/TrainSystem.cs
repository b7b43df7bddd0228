/*
 * Runs a train past the scene now and then. Start hides the train at its start point and waits 45
 * to 180. Then StartTrain shows it and, on every timer tick, drives position, wheel speed and
 * particle time from one progress value. After the run it hides the train and schedules the next
 * wait, looping forever.
 */
using UnityEngine;
using RSG;
using mercApp.models;

namespace mercApp.town.props
{
    public class TrainSystem : MonoBehaviour
    {
        public GameObject train;
        public Animator trainAnimator;
        public Transform start;
        public Transform end;
        public ParticleSystem smoke;
        public ParticleSystem steam;
        public AnimationCurve positionCurve;
        public AnimationCurve wheeleCurve;
        public float speed;
        
        private static readonly int ANIMATOR_WHEEL_SPEED = Animator.StringToHash("wheelSpeed");

        private readonly IPromiseTimer _promiseTimer = new PromiseTimer();
        
        private void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
        }

        private void Start()
        {
            train.transform.position = start.position;
            train.SetActive(false);
            WaitForNextTrain().Done();
        }

        private IPromise WaitForNextTrain()
        {
            return _promiseTimer.WaitFor(Random.Range(45f, 180f)).Then(StartTrain);
        }

        private IPromise StartTrain()
        {
            train.SetActive(true);
            return _promiseTimer.WaitUntil(timeDelta =>
            {
                // Progress grows from 0 and reaches 1 after 1/speed of elapsed time. For example,
                // a speed of 0.05 means 20. With a speed of zero or less, the run never ends.
                float progress = timeDelta.elapsedTime * speed;
                smoke.time = progress;
                steam.time = progress;
                trainAnimator.SetFloat(ANIMATOR_WHEEL_SPEED, wheeleCurve.Evaluate(progress));
                // The curve maps progress to a fraction of the path. Vector3.Lerp clamps it, so
                // the train stays between start and end.
                train.transform.position = Vector3.Lerp(start.position, end.position, positionCurve.Evaluate(progress));

                // Returning true ends the wait, which hides the train and starts the next wait.
                return progress >= 1;
            }).Then(() =>
            {
                train.SetActive(false);
            }).Then(WaitForNextTrain);
        }
    }
}
