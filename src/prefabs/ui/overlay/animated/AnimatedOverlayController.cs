/*
 * Shows a modal overlay of reward items. Show places one AnimatedOverlayItem per Content entry in
 * a centered row, activates the overlay and runs Appear, which fades the background in while the
 * items appear one after another. A click while nothing is animating starts Disappear. Disappear
 * calls the close callback once, flies each item in turn, fades the background out, hides the
 * overlay, destroys the items and clears _currentItems. _animate blocks clicks during both
 * sequences, and a non-null _currentItems marks an overlay in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using mercApp.core;
using mercApp.models;

namespace prefabs.ui.overlay.animated
{
    public sealed class AnimatedOverlayController : MonoBehaviour
    {
        /// <summary>
        /// Horizontal distance between item centers in local units; Show also uses it to center the
        /// row.
        /// </summary>
        private const int ITEM_WIDTH = 222;
        /// <summary>
        /// Vertical offset of every item below the overlay's origin.
        /// </summary>
        private const int ITEM_Y_DELTA = -50;

        public Text caption, description;
        public Image background;

        public AnimatedOverlayItem itemPrefab;

        /// <summary>
        /// Set in Show and cleared at the end of Disappear; Show refuses to run while it is set.
        /// </summary>
        private AnimatedOverlayItem[] _currentItems;
        /// <summary>
        /// True while Appear or Disappear runs, so OnClick ignores clicks mid-animation.
        /// </summary>
        private bool _animate;
        private Action _onCloseAction;

        [Header("Background")]
        public float bgAlphaMax = .75f;
        public float bgFadeInDuration = .2f, bgFadeOutDuration = .2f;
        [Header("Item")]
        public float itemFadeInDuration = .3f;
        public float itemChargesCountDuration = .3f;
        public float itemFlyDuration = .3f;

        public void OnClick()
        {
            if (_animate) return;

            StartCoroutine(Disappear());
        }

        public void SetOnClose(Action onCloseAction)
        {
            _onCloseAction = onCloseAction;
        }

        public void Show(Content content)
        {
            // A second Show before Disappear has finished is logged and ignored, leaving the
            // current overlay untouched.
            if (_currentItems != null)
            {
                Debug.LogError("AnimatedOverlay still in progress! Do fix the bug!");
                return;
            }

            _currentItems = new AnimatedOverlayItem[content.animatedItems.Length];
            // Centers the row on x = 0. -ITEM_WIDTH/2 is -111 by integer division, so with 3 items
            // startX is -222 and the items sit at -222, 0 and 222; with 2 items they sit at -111
            // and 111.
            var startX = -ITEM_WIDTH/2 * (content.animatedItems.Length - 1);
            var index = 0;
            foreach (var animatedItem in content.animatedItems)
            {
                var pos = Vector3.zero;
                pos.x += startX + index*ITEM_WIDTH;
                pos.y = ITEM_Y_DELTA;
                var item = Instantiate(itemPrefab, transform);
                item.transform.localPosition = pos;
                item.SetData(animatedItem);
                _currentItems[index] = item;
                index++;
            }

            // Activated before the coroutine starts, since Unity cannot start a coroutine on an
            // inactive GameObject.
            gameObject.SetActive(true);
            StartCoroutine(Appear(content));
        }

        private IEnumerator Appear(Content content)
        {
            _animate = true;

            caption.text = content.caption;
            description.text = content.description;
            caption.SetActive(true);
            description.SetActive(true);

            // Not yielded, so the background fade runs in parallel with the item sequence.
            StartCoroutine(Tools.FadeAlpha(background, 0f, bgAlphaMax, bgFadeInDuration));
            foreach (var item in _currentItems)
            {
                // Each item's fade and count-up finish before the next item starts.
                yield return StartCoroutine(item.Appear(itemFadeInDuration, itemChargesCountDuration));
            }

            _animate = false;
        }

        private IEnumerator Disappear()
        {
            // The callback fires at the start of closing, before any animation, and is cleared so
            // it runs at most once per SetOnClose.
            if (_onCloseAction != null)
            {
                _onCloseAction();
                _onCloseAction = null;
            }

            _animate = true;

            caption.SetActive(false);
            description.SetActive(false);
            foreach (var item in _currentItems)
            {
                yield return StartCoroutine(item.Disappear(itemFlyDuration));
            }

            // The background fades only after every item has reached its target.
            yield return StartCoroutine(Tools.FadeAlpha(background, bgAlphaMax, 0f, bgFadeOutDuration));
            _animate = false;
            this.SetActive(false);

            foreach (var animatedOverlayItem in _currentItems)
            {
                Destroy(animatedOverlayItem.gameObject);
            }
            // Clearing the array lets the next Show pass its in-progress check.
            _currentItems = null;

            Feedback.Show();
        }
    }
}
