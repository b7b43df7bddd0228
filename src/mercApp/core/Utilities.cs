/*
 * Formatting and UI helpers: countdown text, shortened numbers, a loose e-mail check, and sizing a
 * horizontal scroll container to fit its items.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace mercApp.core {
    public static class Utilities {
        /// <summary>
        /// Requires exactly one @, no whitespace, and a dot in the part after the @.
        /// </summary>
        private static readonly Regex EMAIL = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static string FormatTime(TimeSpan remaining) {
            return FormatTime(remaining.TotalSeconds);
        }

        public static string FormatTime(double seconds) {
            // Fractions are floored and negatives shown as zero. One hour or more shows total
            // hours, not capped at 24: 3725.9 gives "1:02:05" and 90000 gives "25:00:00". Under an
            // hour, 65 gives "01:05".
            var time = TimeSpan.FromSeconds(Math.Max(0, Math.Floor(seconds)));
            if (time.TotalHours >= 1) {
                return (int) time.TotalHours + time.ToString(@"\:mm\:ss");
            }
            return time.ToString(@"mm\:ss");
        }

        /// <summary>
        /// For example, 999 gives "999", 1000 gives "1k", 1500 gives "1.5k" and 2345678 gives
        /// "2.3M". The decimal separator follows the current culture set by App. With signed true,
        /// "+" is added only to positive values, since negatives already carry "-".
        /// </summary>
        public static string ShortNum(int num, bool signed = false) {
            string text;
            if (Math.Abs(num) >= 1000000) {
                text = (num / 1000000d).ToString("0.#") + "M";
            } else if (Math.Abs(num) >= 1000) {
                text = (num / 1000d).ToString("0.#") + "k";
            } else {
                text = num.ToString();
            }
            return signed && num > 0 ? "+" + text : text;
        }

        /// <summary>
        /// True as soon as the input contains an @.
        /// </summary>
        public static bool ShouldValidateEmail(string input) {
            return input.Contains('@');
        }

        public static bool IsValidEmail(string input) {
            return EMAIL.IsMatch(input);
        }

        /// <summary>
        /// Sets the container's width to the sum of the item widths plus the spacing between them;
        /// for example, three items 100 wide with spacing 10 give 320. Items need RectTransforms,
        /// and with more than one item the container must be a HorizontalLayoutGroup. No items
        /// gives width 0.
        /// </summary>
        public static void UpdateScrollableWidth(LayoutGroup container, Component[] items) {
            float width = 0;
            foreach (var item in items) {
                width += ((RectTransform) item.transform).sizeDelta.x;
            }
            if (items.Length > 1) {
                width += ((HorizontalLayoutGroup) container).spacing * (items.Length - 1);
            }
            var rect = (RectTransform) container.transform;
            rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
        }
    }
}
