/*
 * Animates one reward icon in the overlay. SetData stores the item and collapses it to zero scale
 * with an empty label. Appear scales the icon up and counts its charges up. Disappear flies the
 * icon to its target element while that target's counter counts up by the same amount.
 * GetFormatter picks the label format from the item's clazz string. SetData must run before Appear
 * or Disappear, because both read _animatedItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using mercApp.core;
using mercApp.models.types;
using scene;

namespace prefabs.ui.overlay.animated
{
    public sealed class AnimatedOverlayItem : MonoBehaviour
    {
        public Image icon;
        public Text charges;
        
        private Content.AnimatedItem _animatedItem;

        public void SetData(Content.AnimatedItem animatedItem)
        {
            _animatedItem = animatedItem;
            
            icon.sprite = _animatedItem.sprite;
            charges.text = string.Empty;
            // Starts invisible at zero scale; Appear's FadeScale grows it from 0 to 1.
            transform.localScale = Vector3.zero;
        }

        public IEnumerator Appear(float fadeInDuration, float countUpDuration)
        {
            var formatter = GetFormatter(_animatedItem);
            // fade in
            yield return StartCoroutine(Tools.FadeScale(transform, .0f, 1f, fadeInDuration));
            // count up value
            if (_animatedItem.charges > 1) yield return (StartCoroutine(Tools.CountUp(charges, 0, _animatedItem.charges, countUpDuration, formatter)));
            // Always writes the final text, which is the only text shown when charges is 1 or less
            // because the count-up is skipped then.
            charges.text = formatter(_animatedItem.charges);
        }

        public IEnumerator Disappear(float duration)
        {
            // Looks up the screen element this item flies to; it is switched on for the flight and
            // off again when the move ends.
            var targetComponents = AnimatedOverlayTarget.GetTargetComponents(_animatedItem.target);
            targetComponents.SetActive(true);
            charges.SetActive(false);
            // Targets built without a text, such as shop, building or rank, have no counter, so
            // only the move and scale run.
            if (targetComponents.text)
            {
                // Counts the target's label from its current value minus this item's charges up to
                // the current value, using this item's formatter; for example, 1,200 coins and 200
                // charges count from 1,000 to 1,200.
                var startValue = targetComponents.currentValue - _animatedItem.charges;
                StartCoroutine(Tools.CountUp(targetComponents.text, startValue, targetComponents.currentValue, duration, GetFormatter(_animatedItem)));
            }
            // Not yielded, so the item swells and shrinks during the flight rather than after it.
            StartCoroutine(UpAndDown(duration));
            yield return StartCoroutine(Tools.MoveTo(transform, targetComponents.transform.position, duration));
            targetComponents.SetActive(false);
        }

        private IEnumerator UpAndDown(float duration)
        {
            // The first half of the duration scales from 1 to 2 and the second half from 2 to 0,
            // so the item shrinks away as it reaches the target.
            yield return StartCoroutine(Tools.FadeScale(transform, 1f, 2f, duration * .5f));
            StartCoroutine(Tools.FadeScale(transform, 2f, 0f, duration * .5f));
        }

        /// <summary>
        /// Maps the clazz string to a label style. Clazz "other" with type "elite" shows no number,
        /// and any unknown clazz logs a warning and falls back to plain grouped numbers.
        /// </summary>
        private Func<int, string> GetFormatter(Content.AnimatedItem animatedItem)
        {
            switch (animatedItem.clazz)
            {
                case "booster":
                case "production":
                case "durationItem":
                case "avatarItemChoice":
                    return numTimesFormatter;
                case "constructionTime":
                    return timeFormatter;
                case "resource":
                    return shortNumFormatter;
                case "units":
                    return numFormatter;
                case "decoration":
                    return emptyFormatter;
                case "building":
                case "virtual":
                    return plusNumFormatter;
                case "other":
                    if (animatedItem.type == "elite")
                        return emptyFormatter;
                    return plusNumFormatter;
                default:
                    Debug.LogWarning("animatedItem clazz = " + animatedItem.clazz +
                                     ", type = " + animatedItem.type + " using fallback format");
                    return numFormatter;
            }
        }

        private string timeFormatter(int v)
        {
            return mercApp.core.Utilities.FormatTime(v);
        }

        private string numFormatter(int v)
        {
            // "N0" groups thousands with no decimals in the current culture; for example, 1234
            // becomes 1,234 under an English culture.
            return v.ToString("N0");
        }

        private string numTimesFormatter(int v)
        {
            // Produces, for example, "3 x".
            return v.ToString("N0") + " x";
        }

        private string plusNumFormatter(int v)
        {
            // Produces, for example, "+ 5".
            return "+ " + v.ToString("N0");
        }

        private string emptyFormatter(int v)
        {
            return string.Empty;
        }

        private string shortNumFormatter(int v)
        {
            return mercApp.core.Utilities.ShortNum(v);
        }
    }
}
