/*
 * Checks owned gear from purchase through the inventory screen. Equipping swaps which item sits in
 * the slot and which one is listed, upgrades spend coins or gems and raise the sell price, and
 * selling removes the item and resets the slot index to -1. A second case pins the upgrade ceiling
 * and the cost checks, and a third checks that a worn skin takes its weapon data's scaler. Shop
 * positions are scroll fractions, so 0.0417, about 1/24 of a 25-item list, is the second entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Returns null once an item has been sold, which the checks after Sell rely on.
    /// </summary>
    private static ItemInfor Owned(int id) => GameManager.ins.itemInfors.Find(s => s.id == id);

    /// <summary>
    /// A purchase goes tab, scroll, buy, then Yes to confirm the popup that BuyItem opens.
    /// </summary>
    private static void Buy(Scene scene, string tab, string position)
    {
        scene.Run("tap " + tab);
        scene.Run("scroll ItemList " + position);
        scene.Run("tap BuyItem");
        scene.Run("tap Yes");
    }

    [Fact]
    public void OwnedGearIsEquippedUpgradedSoldAndUnequippedAndChangesTheFight()
    {
        var scene = Start.Scene();
        var game = GameManager.ins;
        game.SetCoin(800);
        game.SetGem(30);
        scene.Run("tap Shop");
        Buy(scene, "WeaponTab", "0");
        Buy(scene, "WeaponTab", "0.0417");
        Buy(scene, "ArmorTab", "0");
        scene.Run("tap CloseShop");
        scene.Run("tap Inventory");
        scene.Wait(0.1f);
        Assert.Contains("Weapon sprite Oak Sword", scene.Screen());
        Assert.Contains("[2] sprite Box1", scene.Screen());

        // Tapping list entry 2 equips it, and the Oak Sword, id 1, goes back into the list as [1].
        scene.Run("tap 2");
        Assert.Equal(2, game.GetWeaponIndex());
        Assert.Equal(EquipmentState.Equip, Owned(2).state);
        Assert.Equal(EquipmentState.UnLock, Owned(1).state);
        string screen = scene.Screen();
        Assert.Contains("Weapon sprite Oak Axe", screen);
        Assert.Contains("[1] sprite Box1", screen);
        Assert.DoesNotContain("[2]", screen);

        scene.Run("tap WeaponSlot");
        scene.Wait(0.5f);
        screen = scene.Screen();
        foreach (string line in new[] { "ItemName \"Oak Axe\"", "Level \"+1\"", "Line1 \"Atk:\t7\"", "CoinCost \"120\"", "GemCost \"12\"", "SellValue \"30\"" })
        {
            Assert.Contains(line, screen);
        }
        // From level +1, two coin upgrades and one gem upgrade take the item to 4. The expected
        // balance shows the two coin upgrades cost 300 together, and selling afterwards returns
        // exactly 300.
        scene.Run("tap UpgradeCoin");
        scene.Run("tap UpgradeCoin");
        scene.Run("tap UpgradeGem");
        Assert.Equal(4, Owned(2).upgradeCount);
        Assert.Equal(3, game.UpgradeCount);
        Assert.Equal(640 - 300, game.GetCoin());
        Assert.Equal(6, game.GetGem());
        Assert.Contains("SellValue \"300\"", scene.Screen());
        scene.Run("tap Sell");
        Assert.Equal(640, game.GetCoin());
        Assert.Null(Owned(2));
        Assert.Equal(-1, game.GetWeaponIndex());

        // Equipping id 1 and then tapping its slot twice unequips it, so the weapon index returns
        // to -1 and the details panel is closed.
        scene.Run("tap 1");
        scene.Run("tap WeaponSlot");
        scene.Wait(0.1f);
        scene.Run("tap WeaponSlot");
        scene.Wait(0.5f);
        Assert.Equal(-1, game.GetWeaponIndex());
        Assert.Equal(EquipmentState.UnLock, Owned(1).state);
        Assert.False(InventoryManager.ins.informationShow.activeSelf);

        scene.Run("tap CloseInventory");
        scene.Run("tap Survival");
        scene.Wait(1);
        var player = GameController.ins.playerCache.GetComponent<Player>();
        // With no weapon worn, the only gear left is the armor bought earlier, which adds 30
        // health over the base value.
        Assert.Equal(game.config.basePlayerData.health + 30, player.maxHealth);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UpgradeStopsAtTenAndNeedsTheMoneyAndSellingPaysHalfTheCoinsSpent()
    {
        var scene = Start.Scene();
        var game = GameManager.ins;
        // Upgrade 9 with one coin and one gem short of the 500 and 50 shown makes both upgrade
        // taps fail.
        game.SetItemInfor(new List<ItemInfor> { new ItemInfor { id = 1, index = 75, itemType = ItemType.Armor, state = EquipmentState.Equip, upgradeCount = 9 } });
        game.SetArmorIndex(1);
        game.SetCoin(499);
        game.SetGem(49);
        scene.Run("tap Inventory");
        scene.Run("tap ArmorSlot");
        scene.Wait(0.5f);
        Assert.Contains("CoinCost \"500\"", scene.Screen());
        Assert.Contains("GemCost \"50\"", scene.Screen());
        Assert.Contains("SellValue \"1125\"", scene.Screen());
        scene.Run("tap UpgradeCoin");
        scene.Run("tap UpgradeGem");
        Assert.Equal(9, Owned(1).upgradeCount);

        game.SetGem(50);
        // With exactly 50 gems the upgrade reaches 10 and leaves 0 gems.
        scene.Run("tap UpgradeGem");
        Assert.Equal(10, Owned(1).upgradeCount);
        Assert.Equal(0, game.GetGem());
        string screen = scene.Screen();
        Assert.Contains("Line1 \"Health:\t160\"", screen);
        Assert.Contains("SellValueMax \"1375\"", screen);
        Assert.DoesNotContain("[UpgradeCoin]", screen);
        game.SetCoin(100000);
        // Calling the upgrade directly, past the hidden button and with ample coins, still leaves
        // the count at 10.
        InventoryManager.ins.Upgrade_Item();
        Assert.Equal(10, Owned(1).upgradeCount);

        scene.Run("tap SellMax");
        Assert.Equal(100000 + 1375, game.GetCoin());
        Assert.Equal(-1, game.GetArmorIndex());
        Assert.Contains("[ArmorSlot] sprite Box0", scene.Screen());
    }

    [Fact]
    public void WornSkinIsSizedByItsScalerWhateverWasWornBefore()
    {
        var scene = Start.Scene();
        GameManager.ins.weaponData.weaponDatas[1].scaler = 1.5f;
        var skins = GameManager.ins.skinInfors;
        skins[1].state = EquipmentState.UnLock;
        GameManager.ins.SetSkinInfor(skins);
        scene.Run("tap Inventory");
        scene.Run("tap Shop");
        // 0.1111 is about 1/9, the second of ten skins. Wearing skin 1, then skin 0, then skin 1
        // again checks that the scale does not carry over from the skin worn in between.
        foreach (string position in new[] { "0.1111", "0", "0.1111" })
        {
            scene.Run("scroll SkinList " + position);
            scene.Run("tap EquipSkin");
        }
        Assert.Equal(1, GameManager.ins.GetSkinIndex());
        Assert.Equal(1.5f, InventoryManager.ins.skin.transform.localScale.x, 3);
    }
}
