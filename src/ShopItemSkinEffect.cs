/*
 * Unity component that holds the name label, icon and value label for showing one skin effect.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class ShopItemSkinEffect : MonoBehaviour
{
	public Text effectName;
	public Image effectIcon;
	public Text effectValue;
}
