/*
 * Drives the shop scene through the Play harness with xUnit facts. Each test signs in, seeds the
 * user's Gold and SkinList under users/<uid> through Shop, then issues scripted commands (call,
 * click, tap, set, wait) and checks open canvases, widgets, sprites and stored values read back
 * through Mine. The shared state is the signed-in user's database node, so values written before
 * GoToShop are what the shop starts from. Later writes are seen by the next button handler.
 * Purchases, renames and banner removal are each tried with gold short of the price and then with
 * enough.
 */
using System.Reflection;
using Firebase.Auth;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Reads the id on every use, so it always reflects whoever Play.SignedIn signed in last.
    /// </summary>
    static string Id => FirebaseAuth.DefaultInstance.CurrentUser.UserId;

    /// <summary>
    /// Numbers come back from the database as long and arrays as List&lt;object&gt;, which is why
    /// the asserts compare against 2L and cast to lists.
    /// </summary>
    static object Mine(string field) => Play.Value("users/" + Id + "/" + field);

    // Bob signed in with that gold (and skins), in the shop.
    static ShopGui Shop(int gold, string skins = "[0]")
    {
        Play.SignedIn();
        // Gold and SkinList are written as raw JSON text and are in place before the shop is
        // entered.
        Play.Write("users/" + Id + "/Gold", gold.ToString());
        Play.Write("users/" + Id + "/SkinList", skins);
        Play.Do("call MainGui.GoToShop");
        return Play.Object("ShopGui").GetComponent<ShopGui>();
    }

    [Fact]
    public void TheTutorialShowsOnTheFirstVisitOnlyAndGoToMainLeaves()
    {
        // A fresh user has not seen the tutorial, so the first entry opens it instead of the
        // inventory, and the entry after GoToMain must skip it.
        Shop(0);
        Assert.True(Play.Open("uTutorialCanvas"));
        Assert.False(Play.Open("uInventoryCanvas"));
        Play.Do("call ShopGui.GoToMain");
        Assert.Equal("Main", Play.Scene);
        Play.Do("call MainGui.GoToShop");
        Assert.False(Play.Open("uTutorialCanvas"));
        Assert.True(Play.Open("uInventoryCanvas"));
    }

    [Fact]
    public void InventoryHasACardPerOwnedSkinAndACardClickEquipsIt()
    {
        Transform content = Shop(0, "[0,1,2]").uOwnedSkinsContent;
        // Cards are read in child order, which matches SkinList [0,1,2]; child 1 of a card holds
        // the name text and child 0 the image.
        var cards = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i)).ToList();
        Assert.Equal(new[] { "Classic Teemo", "Panda Teemo", "EsTeemo" }, cards.Select(c => c.GetChild(1).GetComponent<Text>().text));
        Assert.Equal("Panda Teemo", cards[1].GetChild(0).GetComponent<Image>().sprite.name);
        // Skin 0 starts equipped, so its card is the only disabled one.
        Assert.Equal(new[] { false, true, true }, cards.Select(c => c.GetComponent<Button>().interactable));
        // Clicking the third clone equips skin 2, so that card becomes the disabled one, and
        // EquipedSkin and the Teemo sprite follow.
        Play.Do("click uOwnedSkinPrefab(Clone) 2");
        Assert.Equal(new[] { true, true, false }, cards.Select(c => c.GetComponent<Button>().interactable));
        Assert.Equal(2L, Mine("EquipedSkin"));
        Assert.Equal("EsTeemo", Play.Object("teemoRend").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheChosenTabIsDisabledInBlackAndTheOthersEnabledInWhite()
    {
        ShopGui shop = Shop(0);
        // Pressing tab 2 and then tab 1 checks that the earlier choice is released: only index 1
        // stays disabled, with black text.
        Play.Do("call ShopGui.OnSortBtn 2", "call ShopGui.OnSortBtn 1");
        Assert.Equal(new[] { true, false, true, true }, shop.uSortBtns.Select(b => b.interactable));
        Assert.Equal(new[] { Color.white, Color.black, Color.white, Color.white }, shop.uSortTexts.Select(t => t.color));
    }

    [Fact]
    public void CardsShowOwnedOrTheirPriceAndNumberFourIsTheCottontailSet()
    {
        Shop(0, "[0,1]");
        // The shop canvas is opened directly so the Skin cards can be read.
        Play.Do("call uShopCanvas.SetActive true");
        ShopSkinInfo Card(int n) => Play.Object("Skin" + n).GetComponent<ShopSkinInfo>();
        // Skin 1 is in SkinList, so its card reads Owned and cannot be bought, while skin 2 shows
        // its price with a B suffix.
        Assert.Equal(("Owned", false), (Card(1).skinCost.text, Card(1).buyButton.interactable));
        Assert.Equal(("EsTeemo", "2500 B", true), (Card(2).skinName.text, Card(2).skinCost.text, Card(2).buyButton.interactable));
        Assert.Equal(("Cottontail Teemo Pack", "13000 B"), (Card(4).skinName.text, Card(4).skinCost.text));
    }

    [Fact]
    public void TheReceiptNeedsTheGoldAndBuyingTakesItAddsTheSkinsAndReloads()
    {
        Shop(20000);
        // With 20000 gold the receipt for item 16 stays closed, while item 4 at 13000 opens.
        Play.Do("call ShopGui.GetReceipt 16");
        Assert.False(Play.Open("uReceiptCanvas"));
        // Kept so the test can show that BuySkin reloads the scene: the ShopGui found afterwards
        // is a different object.
        GameObject before = Play.Object("ShopGui");
        Play.Do("call ShopGui.GetReceipt 4");
        Assert.True(Play.Open("uReceiptCanvas"));
        // Gold held, the price with a minus, and the remainder: 20000 - 13000 = 7000.
        Assert.Equal(("20000 B", "- 13000 B", "7000 B"), (Play.Text("uAmountDue"), Play.Text("uTotal"), Play.Text("uChange")));
        Play.Do("call ShopGui.BuySkin");
        Assert.Equal((7000L, 4L), (Mine("Gold"), Mine("EquipedSkin")));
        // The pack appends skins 4 to 9 after the existing 0 and equips 4.
        Assert.Equal(new object[] { 0L, 4L, 5L, 6L, 7L, 8L, 9L }, (List<object>)Mine("SkinList"));
        Assert.NotSame(before, Play.Object("ShopGui"));
        Assert.Equal("Cottontail Teemo", Play.Object("teemoRend").GetComponent<SpriteRenderer>().sprite.name);
        // Skin 1 costs 7000 - 4500 = 2500, and the list grows from 7 to 8.
        Play.Do("call ShopGui.GetReceipt 1", "call ShopGui.BuySkin");
        Assert.Equal((4500L, 1L, 8), (Mine("Gold"), Mine("EquipedSkin"), ((List<object>)Mine("SkinList")).Count));
    }

    [Fact]
    public void RenameNeedsTenThousandGoldAndAGoodFreeName()
    {
        // 9999 is one short of the 10000 the rename charges, so the dialog stays closed.
        Shop(9999);
        Play.Do("call ShopGui.OnTryChangeUserName");
        Assert.False(Play.Open("uChangeNameCanvas"));
        Play.Write("users/" + Id + "/Gold", "30000");
        // Win and an existing Leader/Bob entry are seeded so the move of the leaderboard key can
        // be checked.
        Play.Write("users/" + Id + "/Win", "10");
        Play.Write("Leader/Bob", "0");
        Play.Do("call ShopGui.OnTryChangeUserName");
        Assert.True(Play.Open("uChangeNameCanvas"));
        // Try joins Play.Do's returned text with the message label, and the asserts compare that
        // whole string with the message alone.
        string Try(string name) => Play.Do("set uNewUserName.text " + name, "call ShopGui.OnChangeUserName") + Play.Text("uChangeUserNameMsg");
        Assert.Equal("Enter the nickname.", Try(""));
        // The GM check ignores case, so Gm is rejected.
        Assert.Equal("Do not use GM.", Try("Big Gm"));
        Assert.Equal("There is unproper word in your nickname", Try("bad shit"));
        // Seventeen characters is over the limit, and the field is cleared afterwards.
        Assert.Equal("A nickname must be between 1 and 16 characters long.", Try("abcdefghijklmnopq"));
        Assert.Equal("", Play.Object("uNewUserName").GetComponent<InputField>().text);
        // B O B counts as taken, matching Bob in the same form as CompareName, which drops spaces
        // and lowercases (Robin gives robin).
        Assert.Equal("Exisiting nickname.", Try("B O B"));
        Try("Robin");
        Assert.False(Play.Open("uChangeNameCanvas"));
        // Success charges 10000 (30000 to 20000) and stores the display name and its compare form.
        Assert.Equal(("Robin", "robin", 20000L), (Mine("UserName"), Mine("CompareName"), Mine("Gold")));
        Assert.Equal("Robin", GameManager.Instance.UserName);
        // The leaderboard value moves from the old name key to the new one.
        Assert.Null(Play.Value("Leader/Bob"));
        Assert.Equal(0L, Play.Value("Leader/Robin"));
        // With writes to users denied, the failed rename must not leave the buffering overlay
        // showing.
        Play.Deny("users");
        Play.Do("call ShopGui.OnTryChangeUserName", "set uNewUserName.text Robyn", "call ShopGui.OnChangeUserName");
        Assert.False(Play.Open("img_buffering"));
    }

    [Fact]
    public void BannerRemovalNeedsAHundredThousandGold()
    {
        Shop(99999);
        // The private bannerView field is read by reflection so the test can see whether the
        // banner was destroyed.
        var banner = (BannerView)typeof(AdManager).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdManager.Instance);
        Play.Do("call ShopGui.OnRemoveBanner");
        // At 99999 nothing is charged, RemoveAds stays false and the banner stays up.
        Assert.Equal((99999L, false, false), (Mine("Gold"), Mine("RemoveAds"), banner.Destroyed));
        Play.Write("users/" + Id + "/Gold", "100000");
        Play.Do("call ShopGui.OnRemoveBanner");
        // At exactly 100000 all gold is spent, and the camera then takes the full viewport height.
        Assert.Equal((0L, true, true), (Mine("Gold"), Mine("RemoveAds"), banner.Destroyed));
        Assert.Equal(1f, Camera.main.rect.height);
    }

    [Fact]
    public void IvernsVideoGivesARolledReward()
    {
        Shop(1000);
        // Ivern sits at (-1.5, 1); the camera spans the 1180 pixels under the 100-pixel banner.
        Play.Do("call uTutorialCanvas.SetActive false", "tap 183 708");
        Assert.True(Play.Open("uSureToWatchCanvas"));
        Play.Do("call ShopGui.GoToWatchVideo");
        Assert.True(Play.Open("uAdsResultCanvas"));
        // The result text is the amount with a B suffix, and it must be one of the seven rolled
        // values.
        int reward = int.Parse(Play.Text("uAdsResultText").Replace(" B", ""));
        Assert.Contains(reward, new[] { 50, 100, 150, 200, 300, 400, 500 });
        Play.Do("call ShopGui.GetReward");
        Assert.Equal(1000L + reward, Mine("Gold"));
        Assert.False(Play.Open("uAdsResultCanvas"));
    }

    [Fact]
    public void TapsOpenTheShopOrWalkTeemoOnlyInTheBandWithNoPanelOpen()
    {
        Transform teemo = Shop(0).teemo;
        // Shop sits at (1.5, 3) = (537, 944); (537, 472) is empty ground at (1.5, -1).
        Play.Do("tap 537 472", "call uTutorialCanvas.SetActive false", "tap 537 400", "tap 537 1160", "wait 1");
        Assert.Equal((Vector3.zero, Quaternion.identity), (teemo.position, teemo.rotation));
        Play.Do("tap 537 472", "wait 1");
        // A ground tap walks Teemo to within 0.1 of (1.5, -1) in a second.
        Assert.InRange((teemo.position - new Vector3(1.5f, -1)).magnitude, 0, 0.1f);
        // The facing is the angle of the move (1.5, -1) plus 90 degrees about z; only z is
        // compared, to three places.
        Quaternion turn = Quaternion.AngleAxis(Mathf.Atan2(-1, 1.5f) * Mathf.Rad2Deg + 90, Vector3.forward);
        Assert.Equal(turn.z, teemo.rotation.z, 3);
        // Tapping the shop's screen point opens the shop canvas, not the inventory.
        Play.Do("tap 537 944");
        Assert.True(Play.Open("uShopCanvas"));
        Assert.False(Play.Open("uInventoryCanvas"));
    }
}
