/*
 * Shows one loot entry in a list: an icon sprite and a whole-number amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class SectorDetailLoot : MonoBehaviour {
    public Image iconImage;
    public Text amountText;

    public void SetData(Sprite sprite, int amount) {
        iconImage.sprite = sprite;
        amountText.text = amount.ToString();
    }
}
