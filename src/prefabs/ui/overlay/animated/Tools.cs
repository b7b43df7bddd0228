/*
 * Coroutine helpers that change a value linearly over a duration, driven by Time.deltaTime and
 * yielding once per frame. Each helper finishes by setting the exact end value. Each one captures
 * its start state when it begins, so two helpers driving the same property at once overwrite each
 * other every frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace prefabs.ui.overlay.animated
{
    public static class Tools
    {
        public static IEnumerator FadeAlpha(Graphic image, float start, float end, float duration)
        {
            // A zero duration makes this infinity, but the loop is skipped because 0 < 0 is false,
            // so only the end value is set.
            var invDuration = 1f / duration;
            var currentTime = 0f;
            var c = image.color;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                // Mathf.Lerp clamps t to 0..1, so a last frame that overshoots the duration still
                // lands exactly on end.
                c.a = Mathf.Lerp(start, end, currentTime * invDuration);
                image.color = c;
                yield return null;
            }
            c.a = end;
            image.color = c;
        }

        public static IEnumerator FadeScale(Transform target, float start, float end, float duration)
        {
            var invDuration = 1f / duration;
            // Only x and y are interpolated; converting the Vector2 values to Vector3 sets the
            // scale's z to 0.
            var startVector = new Vector2(start, start);
            var endVector = new Vector2(end, end);
            var currentTime = 0f;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                target.localScale = Vector3.Lerp(startVector, endVector, currentTime * invDuration);
                yield return null;
            }
            target.localScale = endVector;
        }

        public static IEnumerator CountUp(Text target, int start, int end, float duration, Func<int, string> formatter)
        {
            var invDuration = 1f / duration;
            var currentTime = 0f;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                // The value is rounded every frame; counting 0 to 10 over 0.3 s at 60 fps moves
                // about 0.56 per frame, so some numbers show for two frames.
                var value = Mathf.Lerp(start, end, currentTime * invDuration);
                target.text = formatter(Mathf.RoundToInt(value));
                yield return null;
            }
            target.text = formatter(end);
        }

        public static IEnumerator MoveTo(Transform transform, Vector3 targetPosition, float duration)
        {
            var invDuration = 1f / duration;
            // Works in world space, matching the world position that AnimatedOverlayItem passes as
            // the target.
            var startPosition = transform.position;
            var currentTime = 0f;
            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, targetPosition, currentTime * invDuration);
                yield return null;
            }
            transform.position = targetPosition;
        }
    }
}
