/*
 * Sets up one shop skin card on start: it reads the skin's data by skinNumber, then either
 * disables buyButton and labels the card owned, or shows the price in gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSkinInfo : MonoBehaviour
{

    public Text skinName;
    public Text skinCost;
    public int skinNumber;
    public Button buyButton;

    void Start()
    {
        GameConsts.SkinData skinData;
        // Number 4 maps to CottontailTeemoSet, as in ShopGui.GetReceipt.
        if (skinNumber == 4)
        {
            skinData = GameConsts.CottontailTeemoSet;
        }
        else
        {
            skinData = GameConsts.Skins[skinNumber];
        }
        if (GameManager.Instance.Me.SkinList.Contains(skinNumber))
        {
            buyButton.interactable = false;
            skinCost.text = Strings.ShopText.Owned.value;
        }
        else
        {
            buyButton.interactable = true;
            skinCost.text = skinData.Cost.ToString() + " B";
        }

        skinName.text = skinData.SkinName.value;
    }

    void Update()
    {

    }
}
