/*
 * Walks the shop: the skin carousel, the gear tabs filled from the item pooler, the coin and gem
 * buy popups, and the pack pages whose rewards come only through the purchase-complete event.
 * Scroll positions select an entry as a fraction of the list. With ten skins, 0.1111, 0.2222 and
 * 0.4444 land on skins 1, 2 and 4; with 25 items, 0.0417 and 0.2083 land on items 1 and 5. Item
 * indexes come in blocks of 25 per gear type, as the weapon, ring and helmet lists and the pack
 * rewards show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    private static ItemInfor Owned(int id) => GameManager.ins.itemInfors.Find(s => s.id == id);

    /// <summary>
    /// Picks the one line that starts with sounds from the screen dump and trims its end so it
    /// compares exactly.
    /// </summary>
    private static string Sounds(Scene scene) => scene.Screen().Split('\n').First(l => l.StartsWith("sounds")).TrimEnd();

    /// <summary>
    /// Inactive pooled objects are skipped, so the names are those of the list the current tab
    /// shows.
    /// </summary>
    private static string[] ItemList() => ItemPooler.ins.poolers[PoolType.ShopItem].Where(g => g.activeSelf).Select(g => g.name).ToArray();

    [Fact]
    public void SkinsAndGearAreListedShownUnderThePointerAndBought()
    {
        var scene = Start.Scene();
        var game = GameManager.ins;
        game.SetCoin(1150);
        game.SetGem(300);
        scene.Run("tap Shop");
        var skins = ShopManager.ins.skinShop.GetComponentsInChildren<ItemUI>();
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i.ToString()), skins.Select(s => s.name));
        // The pair of icons must be showing exactly when isTwoWeapon is set in that skin's weapon
        // data.
        Assert.All(skins, s => Assert.Equal(game.weaponData.weaponDatas[s.index].isTwoWeapon, s.icon2.gameObject.activeSelf && !s.singleIcon.gameObject.activeSelf));
        Assert.Contains("SkinName \"Wooden Sword\"", scene.Screen());
        Assert.Contains("CurrentEquip \"Current Equipment\"", scene.Screen());

        scene.Run("scroll SkinList 0.4444");
        Assert.Contains("CurrentEquip \"Can't Buy This Item\"", scene.Screen());
        scene.Run("scroll SkinList 0.1111");
        Assert.Contains("SkinCost \"1000\"", scene.Screen());
        Assert.Contains("SkinGemCost \"100\"", scene.Screen());
        // Skin 1 costs 1000 coins, so 1150 leaves 150. Skin 2 is then bought with gems, taking 300
        // down to 50, and buying it also wears it.
        scene.Run("tap BuySkinCoin");
        scene.Run("tap Yes");
        Assert.Equal(150, game.GetCoin());
        Assert.Contains("CurrentEquip \"Current Equipment\"", scene.Screen());
        scene.Run("scroll SkinList 0.2222");
        scene.Run("tap BuySkinGem");
        scene.Run("tap Yes");
        Assert.Equal(50, game.GetGem());
        Assert.Equal(2, game.GetSkinIndex());
        Assert.Contains("SkinName \"Long Spear\"", scene.Screen());
        // Scrolling away and back redraws the carousel before skin 1 is equipped, which moves
        // Equip from skin 2 to skin 1 and leaves the other two UnLock.
        scene.Run("scroll SkinList 0.4444");
        scene.Run("scroll SkinList 0.1111");
        scene.Run("tap EquipSkin");
        Assert.Equal(1, game.GetSkinIndex());
        Assert.Equal(new[] { EquipmentState.UnLock, EquipmentState.Equip, EquipmentState.UnLock }, game.GetSkinInfor().Take(3).Select(s => s.state));
        Assert.Contains("CurrentEquip \"Current Equipment\"", scene.Screen());

        scene.Run("tap WeaponTab");
        Assert.Equal(Enumerable.Range(0, 25).Select(i => i.ToString()), ItemList());
        scene.Run("tap BuyItem");
        scene.Run("tap Yes");
        scene.Run("scroll ItemList 0.0417");
        Assert.Contains("ItemName \"Oak Axe\"", scene.Screen());
        Assert.Contains("Line1 \"Atk:\t7/ Max:\t25\"", scene.Screen());
        scene.Run("tap BuyItem");
        scene.Run("tap Yes");
        // The two weapon buys take 150 coins down to 40. The first one, id 1, stays equipped, and
        // the Oak Axe, id 2, is only unlocked.
        Assert.Equal(40, game.GetCoin());
        Assert.Equal(1, game.GetWeaponIndex());
        Assert.Equal(EquipmentState.Equip, Owned(1).state);
        Assert.Equal((1, EquipmentState.UnLock), (Owned(2).index, Owned(2).state));
        scene.Run("tap HelmetTab");
        // Helmets are shop indexes 50 to 74, and the first of them is the one shown.
        Assert.Equal(Enumerable.Range(50, 25).Select(i => i.ToString()), ItemList());
        Assert.Contains("ItemName \"Oak Cap\"", scene.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyingNeedsTheMoneyAndTheCampaignLevelAndGivesRisingIds()
    {
        var scene = Start.Scene();
        var game = GameManager.ins;
        game.SetCoin(120);
        game.SetGem(99);
        // Each id handed out is one above the stored maximum, so the ring gets 42 and the weapon
        // 43.
        game.SetaMaxID(41);
        scene.Run("tap Shop");
        scene.Run("scroll SkinList 0.4444");
        Assert.DoesNotContain("[BuySkinCoin]", scene.Screen());
        scene.Run("scroll SkinList 0.1111");
        scene.Run("tap BuySkinCoin");
        // With 120 coins and 99 gems neither price of skin 1 can be met, so no popup opens.
        scene.Run("tap BuySkinGem");
        Assert.False(ShopManager.ins.buyPopup.activeSelf);

        scene.Run("tap WeaponTab");
        scene.Run("scroll ItemList 0.2083");
        Assert.Contains("ItemName \"Iron Sword\"", scene.Screen());
        Assert.DoesNotContain("[BuyItem]", scene.Screen());
        // Iron Sword's buy button appears only after the campaign record is raised to 4 and the
        // list is scrolled away and back to redraw it.
        game.SetMaxCampaignLevelPass(4);
        scene.Run("scroll ItemList 0");
        scene.Run("scroll ItemList 0.2083");
        Assert.Contains("[BuyItem]", scene.Screen());
        scene.Run("tap SkinTab");
        scene.Run("scroll SkinList 0.4444");
        Assert.Contains("SkinCost \"5500\"", scene.Screen());
        Assert.Contains("SkinGemCost \"550\"", scene.Screen());

        scene.Run("tap RingTab");
        scene.Run("tap BuyItem");
        scene.Run("tap No");
        Assert.False(ShopManager.ins.buyPopup.activeSelf);
        Assert.Equal(120, game.GetCoin());
        // The three clicks come from RingTab, BuyItem and No; the pair checked next comes from
        // BuyItem and Yes.
        Assert.Equal("sounds since last screen: BtnClick BtnClick BtnClick", Sounds(scene));
        scene.Run("tap BuyItem");
        scene.Run("tap Yes");
        Assert.Equal("sounds since last screen: BtnClick BtnClick", Sounds(scene));
        scene.Run("tap WeaponTab");
        scene.Run("tap BuyItem");
        scene.Run("tap Yes");
        // The ring and the weapon together cost 100 of the 120 coins, and both are equipped on
        // purchase.
        Assert.Equal((42, 43, 43), (game.GetRingIndex(), game.GetWeaponIndex(), game.GetMaxID()));
        Assert.Equal((25, EquipmentState.Equip), (Owned(42).index, Owned(42).state));
        Assert.Equal((0, EquipmentState.Equip), (Owned(43).index, Owned(43).state));
        Assert.Equal(20, game.GetCoin());
        scene.Run("tap BuyItem");
        Assert.False(ShopManager.ins.buyPopup.activeSelf);
    }

    [Fact]
    public void PacksPayOnlyWhenThePurchaseCompletes()
    {
        string save = Start.NewSave();
        var scene = Start.Scene(save);
        var game = GameManager.ins;
        // Fires the pack button's purchase-complete event with a Product named after the pack;
        // tapping the pack alone grants nothing, as the check after StarterPack shows.
        void Complete(string pack) => scene.FindActive<PackShopItem>(pack).iapBtn.onPurchaseComplete.Invoke(new Product(pack));
        scene.Run("tap Packs");
        var iap = IAPManager.ins;
        // On the first page the previous button is dimmed to alpha 0.3 and next is full; after
        // Next the two swap.
        Assert.Equal((0.3f, 1f), (iap.prevBtn.GetComponent<Image>().color.a, iap.nextBtn.GetComponent<Image>().color.a));
        scene.Run("tap Next");
        Assert.Equal((1f, 0.3f), (iap.prevBtn.GetComponent<Image>().color.a, iap.nextBtn.GetComponent<Image>().color.a));
        scene.Run("tap StarterPack");
        Assert.Equal((0, 0), (game.GetCoin(), game.GetGem()));

        Complete("StarterPack");
        Assert.Equal((5000, 50), (game.GetCoin(), game.GetGem()));
        Assert.Equal("5000", UIManager.ins.playerCoinTxt.text);
        Complete("RemoveAdsPack");
        Assert.False(ManagerAds.Ins.CanShowAds());
        // SkinPack adds 1000 coins, unlocks skin 4 and grants the item at offset 4 of each 25-wide
        // block, with ids 1 to 5 and upgrade count 1.
        Complete("SkinPack");
        Assert.Equal(6000, game.GetCoin());
        Assert.Equal(EquipmentState.UnLock, game.GetSkinInfor()[4].state);
        Assert.Equal(new[] { 4, 29, 54, 79, 104 }, game.GetItemInfor().Select(i => i.index));
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, game.itemInfors.Select(i => i.id));
        Assert.All(game.itemInfors, i => Assert.Equal((EquipmentState.UnLock, 1), (i.state, i.upgradeCount)));
        Complete("VipPack");
        Assert.Equal(6000, game.GetCoin());
        scene.Run("tap BackToShop");
        string shop = scene.Screen();
        Assert.DoesNotContain("PackShop", shop);
        Assert.Contains("SkinShop", shop);
        scene.Run("tap Gems");
        Complete("Gems100");
        Assert.Equal(150, game.GetGem());
        scene.Run("tap Packs");
        // Once bought, the ad-removal pack is no longer shown, while the starter pack still is.
        Assert.Null(scene.FindActive<PackShopItem>("RemoveAdsPack"));
        Assert.NotNull(scene.FindActive<PackShopItem>("StarterPack"));

        // The scene rebuilt on the same save reads both heSo and HeSo back as 2.
        Start.Scene(save);
        Assert.Equal((2, 2), (GameManager.ins.heSo, GameManager.ins.HeSo));
    }
}
