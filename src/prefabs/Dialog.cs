/*
 * Opens the scene's single DialogBox, found even when inactive, with a title, a text and handlers.
 * Ok shows only the OK button, while ConfirmBuy adds Cancel and runs the purchase action when the
 * user confirms.
 */
using System;
using mercApp.core;
using mercApp.models;
using Object = UnityEngine.Object;

namespace prefabs {
    public static class Dialog {
        public static void Ok(string title, string text, Action onOk = null) {
            Open(title, text, false, onOk);
        }

        public static void ConfirmBuy<TResult>(int coins, AAction<TResult> action, string title = null, string text = null) where TResult : AResult {
            // A missing title or text falls back to localised defaults. The price is formatted
            // with group separators, so 1500 shows as 1,500 in an English culture.
            Open(title ?? Models.i18n.Get("buy.confirm.title"),
                text ?? Models.i18n.Get("buy.confirm.text", "price", coins.ToString("N0")),
                true, () => action.Run());
        }

        private static void Open(string title, string text, bool cancel, Action onOk) {
            var box = Object.FindObjectOfType<DialogBox>(true);
            box.title.text = title;
            box.text.text = text;
            // The same box is reused for every dialog, so old listeners are cleared; otherwise
            // earlier callbacks would also fire.
            box.okButton.onClick.RemoveAllListeners();
            box.okButton.onClick.AddListener(() => {
                // The box closes before the callback runs, so a callback can open another dialog
                // in the same box and leave it visible.
                box.gameObject.SetActive(false);
                if (onOk != null) {
                    onOk();
                }
            });
            box.cancelButton.onClick.RemoveAllListeners();
            box.cancelButton.onClick.AddListener(() => box.gameObject.SetActive(false));
            box.cancelButton.gameObject.SetActive(cancel);
            box.gameObject.SetActive(true);
        }
    }
}
