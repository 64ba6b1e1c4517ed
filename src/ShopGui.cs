/*
 * Drives the shop scene: Start chooses between the first-visit tutorial and the inventory, then
 * SetUI fills every label with localized text and builds one equip button per owned skin. Update
 * turns taps into one of three things: opening the shop, opening the ad prompt, or walking the
 * teemo sprite to the tapped point. It ignores taps while an overlay canvas is open. Purchases,
 * renames, banner removal, equipping and ad rewards all go through GameManager callbacks, each
 * showing img_buffering while it waits, and all but GetReward quit the application when the write
 * fails or is cancelled. GetReceipt must run before BuySkin, since it stores the skin number
 * BuySkin sends.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ShopGui : MonoBehaviour
{

    public GameObject uTutorialCanvas;
    public Text uShopExplain;
    public Text uIvernExplain;
    public Text uOtherExplain;
    public Text uNext1;
    public Text uNext2;
    public Text uPrev1;
    public Text uPrev2;
    public Text uComplete;

    public GameObject uShopCanvas;

    public Button[] uSortBtns;
    public Text[] uSortTexts;
    public Text uShopTitle;
    public Text uGold;

    public GameObject uInventoryCanvas;
    public RectTransform uOwnedSkinsContent;
    public RectTransform uOwnedSkinPrefab;
    /// <summary>
    /// Parallel to Me.SkinList: entry i is the button built for SkinList[i], so SetOwnedSkin
    /// indexes both the same way.
    /// </summary>
    Button[] uEquipBtns;

    public Text uInventoryOwned;

    public GameObject uReceiptCanvas;
    public Text uReceiptText;
    public Text uAmountDueText, uTotalText, uChangeText;
    public Text uAmountDue;
    public Text uTotal, uChange;
    public Text uReceiptNameText;
    public Text uBuyText, uNotBuyText;
    /// <summary>
    /// Set by GetReceipt and read by BuySkin, so the receipt must be shown before buying.
    /// </summary>
    int buySkinNumber;
    public Text uRemoveBannerText;

    public Text uChangeUserNameText;
    public GameObject uChangeNameCanvas;
    public InputField uNewUserName;
    public Text uChangeUserNameMsg;
    public Text uChangeUserNameTitleText;
    public Text uChangeOKText, uChangeNoText;

    public Text uWardComingSoon, uMapComingSoon;

    public GameObject uSureToWatchCanvas;
    public GameObject uAdsResultCanvas;
    public Text uIvernScriptText;
    public Text uSureToWatchText;
    public Text uGoWatchText, uNoWatchText;
    public Text uAdsResultText;
    public Text uGetText;
    /// <summary>
    /// Holds the amount rolled in GoToWatchVideo until GetReward credits it; ObscuredInt keeps the
    /// value encoded in memory.
    /// </summary>
    ObscuredInt rewardGold;
    public GameObject uAdsIsNotReady;
    public Text uAdsIsNotReadyText;
    public Text uComeLater;

    public Transform teemo;
    public SpriteRenderer teemoRend;
    /// <summary>
    /// Walk target in world space; until the first tap it is the zero vector, so teemo heads for
    /// the world origin.
    /// </summary>
    Vector3 teemoDesPos;

    /// <summary>
    /// World units per second; it also sets the stop distance, since Update stops moving once the
    /// target is within one frame's step.
    /// </summary>
    public float teemoVelocity;

    /// <summary>
    /// Shown while a GameManager write is pending and hidden again from its callback.
    /// </summary>
    public GameObject img_buffering;

    void Start()
    {
        // The flag defaults to true, so only the first visit sees the tutorial; it is cleared at
        // once, so leaving mid-tutorial does not bring it back.
        if (ObscuredPrefs.GetBool(Strings.PrefsKey_Tutorial, true))
        {
            uTutorialCanvas.SetActive(true);
            ObscuredPrefs.SetBool(Strings.PrefsKey_Tutorial, false);
            uInventoryCanvas.SetActive(false);
        }
        else
        {
            uInventoryCanvas.SetActive(true);
        }

        SetUI();
    }

    /// <summary>
    /// True while the shop, the tutorial or any ad overlay is open; Update then skips tap handling,
    /// so a tap on a panel does not also move teemo or hit a world object.
    /// </summary>
    bool somethingDoing => uShopCanvas.activeInHierarchy || uTutorialCanvas.activeInHierarchy
        || uSureToWatchCanvas.activeInHierarchy || uAdsResultCanvas.activeInHierarchy || uAdsIsNotReady.activeInHierarchy;

    void Update()
    {
        if (Input.touchCount > 0 && !somethingDoing)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Only taps between one third and nine tenths of the screen height count, measured
                // from the bottom; on a 1920-pixel-high screen that is y from 640 to 1728.
                if (Input.GetTouch(0).position.y > Screen.height / 3f)
                {
                    if (Input.GetTouch(0).position.y < Screen.height * 9f / 10f)
                    {
                        // A ray with zero direction tests only the tapped point, so hit.collider
                        // is whatever 2D collider lies under the finger.
                        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                        if (hit.collider != null)
                        {
                            // Objects are matched by GameObject name, so renaming "Shop" or
                            // "Ivern" in the scene stops these branches from firing.
                            if (hit.collider.name == "Shop")
                            {
                                uShopCanvas.SetActive(true);
                                uInventoryCanvas.SetActive(false);
                            }
                            if (hit.collider.name == "Ivern")
                            {
                                // The confirm prompt appears only when a rewarded video is ready;
                                // otherwise the not-ready notice opens.
                                if (AdManager.Instance.IsVideoReady)
                                {
                                    uSureToWatchCanvas.SetActive(true);
                                }
                                else
                                {
                                    uAdsIsNotReady.SetActive(true);
                                }
                            }
                        }
                        else
                        {
                            // An empty spot becomes the walk target; z is zeroed because the
                            // converted point keeps the camera's depth, which would otherwise add
                            // to the distance.
                            teemoDesPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                            teemoDesPos.z = 0;
                            Vector3 objAngle = teemoDesPos - teemo.position;
                            // Atan2 gives the heading in degrees counterclockwise from +x, and 90
                            // is added before rotating about z; a target straight above gives 90 +
                            // 90 = 180.
                            float rotateAngle = Mathf.Atan2(objAngle.y, objAngle.x) * Mathf.Rad2Deg;
                            teemo.rotation = Quaternion.AngleAxis(rotateAngle + 90, Vector3.forward);
                        }
                    }
                }
            }
        }

        // Steps at teemoVelocity per second, but only while more than one step remains, so teemo
        // stops short instead of overshooting. With a velocity of 5 and a 0.02 s frame the step is
        // 0.1, so movement ends within 0.1 units. This runs even while an overlay blocks taps.
        if ((teemoDesPos - teemo.position).magnitude > teemoVelocity * Time.deltaTime) 
            teemo.position += (teemoDesPos - teemo.position).normalized * Time.deltaTime * teemoVelocity;
    }

    void SetUI()
    {
        uShopExplain.text = Strings.ShopText.ShopExplain.value;
        uIvernExplain.text = Strings.ShopText.IvernExplain.value;
        uOtherExplain.text = Strings.ShopText.OtherExplain.value;

        uNext1.text = Strings.ShopText.Next.value;
        uNext2.text = Strings.ShopText.Next.value;
        uPrev1.text = Strings.ShopText.Prev.value;
        uPrev2.text = Strings.ShopText.Prev.value;
        uComplete.text = Strings.ShopText.Complete.value;

        uSortTexts[0].text = Strings.Teemo.value;
        uSortTexts[1].text = Strings.Ward.value;
        uSortTexts[2].text = Strings.Map.value;
        uSortTexts[3].text = Strings.Other.value;
        uShopTitle.text = Strings.ShopText.ShopTitle.value;
        uGold.text = GameManager.Instance.Me.Gold.ToString() + " B";

        // Resource paths use the English skin name, so the same sprite loads whatever the display
        // language.
        teemoRend.sprite = Resources.Load<Sprite>("Teemo/" + GameConsts.Skins[GameManager.Instance.Me.EquipedSkin].SkinName[SystemLanguage.English]);

        uReceiptText.text = Strings.ShopText.Receipt.value;
        uAmountDueText.text = Strings.ShopText.AmountDue.value;
        uTotalText.text = Strings.ShopText.Total.value;
        uChangeText.text = Strings.ShopText.Change.value;
        uBuyText.text = Strings.ShopText.Buy.value;
        uNotBuyText.text = Strings.ShopText.NotBuy.value;

        uChangeUserNameText.text = Strings.ShopText.ChangeUserName.value;
        uRemoveBannerText.text = Strings.ShopText.RemoveBanner.value;

        uWardComingSoon.text = Strings.ComingSoon.value;
        uMapComingSoon.text = Strings.ComingSoon.value;

        uChangeUserNameTitleText.text = Strings.ShopText.ChangeUserName.value;
        uChangeOKText.text = Strings.ShopText.ChangeOK.value;
        uChangeNoText.text = Strings.ShopText.ChangeNO.value;

        uInventoryOwned.text = Strings.ShopText.Owned.value;
        
        int count = GameManager.Instance.Me.SkinList.Count;
        uEquipBtns = new Button[count];
        uOwnedSkinsContent.anchoredPosition = new Vector2(0, 0);
        // Content width fits count cards spaced 220 apart plus a 20 margin; for 3 skins it is 680,
        // and the cards sit at x 120, 340 and 560.
        uOwnedSkinsContent.sizeDelta = new Vector2(20 + 220 * count, 0);
        for (int i = 0; i < count; i++)
        {
            int skinNumber = GameManager.Instance.Me.SkinList[i];
            RectTransform tmpRect = Instantiate(uOwnedSkinPrefab, Vector3.zero, Quaternion.identity, uOwnedSkinsContent);
            tmpRect.anchoredPosition = new Vector2(120 + 220*i, 30);
            
            tmpRect.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("SkinPreview/" + GameConsts.Skins[skinNumber].SkinName[SystemLanguage.English]);
            tmpRect.transform.GetChild(1).GetComponent<Text>().text = GameConsts.Skins[skinNumber].SkinName.value;
            uEquipBtns[i] = tmpRect.GetComponent<Button>();

            // The equipped skin's button starts disabled, so it cannot be equipped again.
            uEquipBtns[i].interactable = skinNumber != GameManager.Instance.Me.EquipedSkin;
            // All iterations share the loop variable i, so it is copied into index; otherwise
            // every listener would see count. skinNumber is already fresh on each iteration.
            int index = i;
            uEquipBtns[i].onClick.AddListener(() => SetOwnedSkin(index));
            // Listeners fire in order: SetOwnedSkin updates the buttons at once, then EquipSkin
            // starts the server write.
            uEquipBtns[i].onClick.AddListener(() => EquipSkin(skinNumber));
        }

        uSureToWatchCanvas.SetActive(false);
        uAdsResultCanvas.SetActive(false);
        uIvernScriptText.text = Strings.ShopText.IvernScript.value;
        uSureToWatchText.text = Strings.ShopText.SureToWatchVidio.value;
        uGoWatchText.text = Strings.ShopText.ChangeOK.value;
        uNoWatchText.text = Strings.ShopText.ChangeNO.value;
        uGetText.text = Strings.ShopText.Get.value;

        uAdsIsNotReadyText.text = Strings.ShopText.AdIsNotReady.value;
        uComeLater.text = Strings.ShopText.ComeLater.value;
    }

    void EquipSkin(int skinNumber)
    {
        img_buffering.SetActive(true);
        // Writes the EquipedSkin child; the teemo sprite changes only once the write succeeds, and
        // a failure or cancellation quits the application.
        GameManager.Instance.UpdateChild("EquipedSkin", skinNumber, (task) => {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                teemoRend.sprite = Resources.Load<Sprite>("Teemo/" + GameConsts.Skins[skinNumber].SkinName[SystemLanguage.English]);
                img_buffering.SetActive(false);
            }
            else
            {
                Application.Quit();
            }
        });
    }

    void SetOwnedSkin(int index)
    {
        // Enables every button except the one just chosen, so exactly one stays disabled to mark
        // the equipped skin.
        for (int i = 0; i < uEquipBtns.Length; i++)
        {
            uEquipBtns[i].interactable = i != index;
        }
    }

    public void OnSortBtn(int index)
    {
        // uSortTexts is matched to uSortBtns by index and must be at least as long; the chosen tab
        // is disabled with black text, and the rest are enabled with white text.
        for(int i =0; i < uSortBtns.Length; i++)
        {
            if(i == index)
            {
                uSortBtns[i].interactable = false;
                uSortTexts[i].color = Color.black;
            }
            else
            {
                uSortBtns[i].interactable = true;
                uSortTexts[i].color = Color.white;
            }
        }
    }

    public void GetReceipt(int skinNumber)
    {
        GameConsts.SkinData skinData;
        // Number 4 reads CottontailTeemoSet instead of the Skins table; ShopSkinInfo.Start makes
        // the same choice.
        if (skinNumber == 4)
        {
            skinData = GameConsts.CottontailTeemoSet;
        }
        else
        {
            skinData = GameConsts.Skins[skinNumber];
        }
        // Too little gold returns without opening the receipt and without any message.
        if (GameManager.Instance.Me.Gold < skinData.Cost)
        {
            return;
        }
        uReceiptNameText.text = skinData.SkinName.value;
        buySkinNumber = skinNumber;
        // With 1500 gold and a cost of 1000, the receipt shows 1500 B due, - 1000 B total and 500
        // B change.
        uAmountDue.text = GameManager.Instance.Me.Gold.ToString() + " B";
        uTotal.text = "- " + skinData.Cost.ToString() + " B";
        uChange.text = (GameManager.Instance.Me.Gold - skinData.Cost).ToString() + " B";
        uReceiptCanvas.SetActive(true);
    }

    public void BuySkin()
    {
        img_buffering.SetActive(true);
        GameManager.Instance.BuySkin(buySkinNumber, (task) =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                // On success it hands off to GameManager.GoToShop instead of updating labels here.
                GameManager.Instance.GoToShop();
            }
            else
            {
                Application.Quit();
            }
        });
    }

    public void OnTryChangeUserName()
    {
        // A rename needs at least 10000 gold; below that the dialog never opens.
        if (GameManager.Instance.Me.Gold < GameConsts.ChangeUserNameCost)
            return;

        uChangeNameCanvas.SetActive(true);
    }

    public void OnChangeUserName()
    {
        if (uNewUserName.text == string.Empty)
        {
            uChangeUserNameMsg.text = Strings.ErrorMsg.EnterNickname.value;
            return;
        }

        // The checks run on a lowercased copy with spaces removed, so "G M" is caught as gm, and a
        // slang word is matched anywhere inside the name.
        string tmpName = uNewUserName.text.ToLower().Replace(" ", string.Empty);
        if (tmpName.Contains("gm"))
        {
            uChangeUserNameMsg.text = Strings.ErrorMsg.DoNotUseGM.value;
            return;
        }


        for (int i = 0; i < Strings.SlangList.Length; i++)
        {
            if (tmpName.Contains(Strings.SlangList[i]))
            {
                uChangeUserNameMsg.text = Strings.ErrorMsg.DoNotUseSlang.value;
                return;
            }
        }

        // The length limit counts the raw text, spaces included, and this is the only check that
        // also clears the field.
        if (uNewUserName.text.Length > 16)
        {
            uChangeUserNameMsg.text = Strings.ErrorMsg.InvalidNickname.value;
            uNewUserName.text = string.Empty;
            return;
        }

        img_buffering.SetActive(true);
        GameManager.Instance.CheckNicknameExist(uNewUserName.text, task =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                // A non-null raw JSON value means a record already exists under that nickname.
                if (task.Result.GetRawJsonValue() != null) //name conflict
                {
                    uChangeUserNameMsg.text = Strings.ErrorMsg.NicknameExistAlready.value;
                    img_buffering.SetActive(false);
                    return;
                }
                else
                {
                    // On success it refreshes the gold label, closes the dialog and reports the
                    // score; a failure or cancellation quits the application.
                    GameManager.Instance.ChangeUserName(uNewUserName.text, (task2) =>
                    {
                        if (task2.IsCompleted && !task2.IsFaulted && !task2.IsCanceled)
                        {
                            uGold.text = GameManager.Instance.Me.Gold.ToString() + " B";
                            uChangeNameCanvas.SetActive(false);
                            GameManager.Instance.ReportScore();
                            img_buffering.SetActive(false);
                        }
                        else
                        {
                            Application.Quit();
                        }
                    });
                }
            }
            else
                img_buffering.SetActive(false);
        });
    }


    public void OnRemoveBanner()
    {
        // Removing banners needs at least 100000 gold, and AdManager hides the banner only after
        // GameManager's write succeeds.
        if (GameManager.Instance.Me.Gold < GameConsts.RemoveAdsCost)
            return;

        img_buffering.SetActive(true);
        GameManager.Instance.RemoveBanner((task) =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                uGold.text = GameManager.Instance.Me.Gold.ToString() + " B";
                AdManager.Instance.RemoveBanner();
                img_buffering.SetActive(false);
            }
            else
            {
                Application.Quit();
            }
        });
    }

    public void GoToWatchVideo()
    {
        AdManager.Instance.OnRewardAds((result)=> {
            // Only a fully watched video rolls a reward; skipped or failed results leave the
            // result canvas closed.
            if (result == UnityEngine.Advertisements.ShowResult.Finished)
            {
                rewardGold = GameConsts.GetReward();
                uAdsResultText.text = rewardGold.ToString() + " B";
                uAdsResultCanvas.SetActive(true);
            }
        });
    }

    public void GetReward()
    {
        img_buffering.SetActive(true);
        // Credits the amount rolled in GoToWatchVideo and closes the result canvas once the write
        // succeeds; a failed write leaves the canvas open.
        GameManager.Instance.GetGold(rewardGold, (task) =>
        {
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
            {
                uGold.text = GameManager.Instance.Me.Gold.ToString() + " B";
                uAdsResultCanvas.SetActive(false);
                img_buffering.SetActive(false);
            }
            else
                img_buffering.SetActive(false);
        });
    }


    public void GoToMain()
    {
        GameManager.Instance.GoToMain();
    }

}
