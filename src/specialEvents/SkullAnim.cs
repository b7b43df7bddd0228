/*
 * Makes a skull's two eye lights flicker on their own. Each eye keeps its own timer, interval, and
 * start and target intensity, and fades linearly toward a new random target each interval.
 */
using System;
using UnityEngine;

namespace specialEvents
{
    public class SkullAnim : MonoBehaviour
    {
        public Light leftEye;
        public Light rightEye;

        private float _curRight;
        private float _nextRight;
        private float _rightIntensity;
        private float _lastRightIntensity;

        private float _curLeft;
        private float _nextLeft;
        private float _lastLeftIntensity;
        private float _leftIntensity;

        private System.Random _random = new System.Random();
        
        private void Update()
        {

            // On the first frame the interval is 0, so a new interval is picked at once, before
            // any division. A reset sets the elapsed time to 0, so the fade restarts from the
            // current intensity. The right interval is 0.30 to 0.39, because Next excludes its
            // upper bound.
            if ((_curRight += Time.deltaTime) > _nextRight)
            {
                _curRight = 0;
                _nextRight = _random.Next(30, 40) / 100f;

                _lastRightIntensity = rightEye.intensity;
                // The target is 0.85 plus 0 to 1.6 in steps of 0.1, so it falls between 0.85 and
                // 2.45.
                _rightIntensity = 0.85f + _random.Next(0, 17) / 10f;
            }

            rightEye.intensity = Mathf.Lerp(_lastRightIntensity, _rightIntensity , _curRight /_nextRight);

            if ((_curLeft += Time.deltaTime) > _nextLeft)
            {
                _curLeft = 0;
                // The left eye uses a wider interval of 0.25 to 0.49, which keeps the two eyes out
                // of step.
                _nextLeft = _random.Next(25, 50) / 100f;

                _lastLeftIntensity = leftEye.intensity;
                _leftIntensity = 0.85f + _random.Next(0, 17) / 10f;
            }

            leftEye.intensity = Mathf.Lerp(_lastLeftIntensity, _leftIntensity, _curLeft / _nextLeft);

        }
    }
}
