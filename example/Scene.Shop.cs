/*
 * Builds the shop and inventory panels and hands each manager the objects it drives. CreateShop
 * names every weapon and item icon after its data, builds the skin, gear, buy-popup and pack
 * pages, and makes the shop-item prefab the item pooler's only pool. CreateInventory appends its
 * owned-item pool to the ItemPooler found under root. When that is the pooler given to CreateShop,
 * CreateShop must run first, since it replaces the whole pools list. Both use ScrollList, whose
 * GetCurrentIndexItem hears every scroll change, and Entry, whose prefabs carry an icon child and
 * a frame image.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// The shop: tabs, the skin page with its list and preview, the gear page with its list and
    /// item card, the buy popup, and the pack and gem page.
    /// </summary>
    private ShopManager CreateShop(UIManager ui, ItemPooler itemPooler)
    {
        ui.shopUI = UI("ShopPanel", mainUI, false);
        var shop = Add<ShopManager>(ui.shopUI);
        var lists = Add<ShopList>(ui.shopUI);
        var raycaster = Add<GraphicRaycaster>(ui.shopUI);
        // Each weapon's icon is a sprite named after the weapon, and each item's after its
        // itemName.
        weapons.weaponDatas.ForEach(w => w.icon = new Sprite(w.name));
        items.data.ForEach(i => i.icon = new Sprite(i.itemName));
        Btn("CloseShop", ui.shopUI, ui.ShowMainPage);
        // The Packs and Gems buttons sit on the home page, not inside the shop panel.
        Btn("Packs", ui.homePageUI, shop.ShowPackShop);
        Btn("Gems", ui.homePageUI, shop.ShowGemShop);
        shop.skinData = weapons;
        shop.boxs = new List<Sprite>();
        // Six box sprites, Box0 to Box5, held at indices 0 to 5. The inventory builds its own
        // identical list.
        for (int i = 0; i <= 5; i++)
        {
            shop.boxs.Add(new Sprite("Box" + i));
        }
        shop.weaponIcon = new Sprite("WeaponIcon");
        shop.skinIcon = new Sprite("SkinIcon");
        shop.helmetIcon = new Sprite("HelmetIcon");
        shop.ringIcon = new Sprite("RingIcon");
        shop.armorIcon = new Sprite("ArmorIcon");
        shop.bootIcon = new Sprite("BootIcon");
        shop.normalShop = UI("NormalShop", ui.shopUI);
        shop.titleIcon = Pic("Title", shop.normalShop);
        shop.showSkinBtn = Btn("SkinTab", shop.normalShop);
        shop.showWeaponbtn = Btn("WeaponTab", shop.normalShop);
        shop.showRingBtn = Btn("RingTab", shop.normalShop);
        shop.showHelmetbtn = Btn("HelmetTab", shop.normalShop);
        shop.showArmorBtn = Btn("ArmorTab", shop.normalShop);
        shop.showBootBtn = Btn("BootTab", shop.normalShop);

        shop.skinShop = UI("SkinShop", shop.normalShop);
        var preview = Add<GraphicInventory>(Obj("SkinPreview", shop.skinShop));
        preview.graphic = Add<SkeletonAnimation>(preview.gameObject);
        preview.skinData = weapons;
        shop.uiPlayer = preview;
        // Only the list's content transform is kept for the skin page.
        lists.skinContent = ScrollList("SkinList", shop.skinShop, raycaster, ShopTabType.Skin).content;
        // singleIcon is the entry's Icon child, not the frame image Entry puts on the entry
        // itself.
        var skinItem = Entry("SkinItem", out var singleIcon);
        var itemUI = Add<ItemUI>(skinItem);
        itemUI.singleIcon = singleIcon;
        itemUI.icon1 = Pic("Icon1", skinItem);
        itemUI.icon2 = Pic("Icon2", skinItem);
        lists.skinItem = itemUI;
        shop.skinNameText = Label("SkinName", shop.skinShop);
        shop.buySkinCoinBtn = Btn("BuySkinCoin", shop.skinShop);
        shop.skinCostTxt = Label("SkinCost", shop.buySkinCoinBtn.gameObject);
        shop.buySkinGemBtn = Btn("BuySkinGem", shop.skinShop);
        shop.skinGemCostTxt = Label("SkinGemCost", shop.buySkinGemBtn.gameObject);
        shop.btnEquip = Btn("EquipSkin", shop.skinShop);
        shop.currentEquip = Label("CurrentEquip", shop.skinShop);

        shop.itemShop = UI("ItemShop", shop.normalShop, false);
        lists.itemScroll = ScrollList("ItemList", shop.itemShop, raycaster, ShopTabType.Item);
        // This assignment replaces whatever pools the pooler had with one ShopItem pool. The
        // entry's icon output is discarded.
        itemPooler.pools = new List<Pooler> { new Pooler { type = PoolType.ShopItem, prefab = Entry("ShopItem", out _) } };
        shop.itemInfor = UI("ItemCard", shop.itemShop);
        shop.itemName = Label("ItemName", shop.itemInfor);
        shop.boxItem = Pic("ItemBox", shop.itemInfor);
        shop.itemIcon = Pic("ItemIcon", shop.itemInfor);
        shop.line1Infor = Label("Line1", shop.itemInfor);
        shop.line2Infor = Label("Line2", shop.itemInfor);
        shop.costText = Label("ItemCost", shop.itemInfor);
        shop.buyItemCoinBtn = Btn("BuyItem", shop.itemInfor);

        // The buy popup hangs on the shop panel, so it is outside both the skin and gear pages.
        shop.buyPopup = UI("BuyPopup", ui.shopUI, false);
        shop.yesBtn = Btn("Yes", shop.buyPopup);
        shop.noBtn = Btn("No", shop.buyPopup);

        shop.packShop = UI("PackShop", ui.shopUI, false);
        var iap = Add<IAPManager>(shop.packShop);
        iap.nextBtn = Btn("Next", shop.packShop);
        iap.prevBtn = Btn("Prev", shop.packShop);
        iap.scroll = Add<ScrollRect>(UI("PackList", shop.packShop));
        iap.scroll.content = (RectTransform)UI("PackContent", iap.scroll.gameObject).transform;
        Btn("BackToShop", shop.packShop, ui.ShowShop);
        var content = iap.scroll.content.gameObject;
        // Every pack except SkinPack sets skinIndex to -1. SkinPack alone names a skin, weapon,
        // ring, helmet, armour and boot index.
        iap.packShops = new List<GameObject>
        {
            PackItem(content, "StarterPack", new Pack { coinCount = 5000, gemCount = 50, skinIndex = -1 }),
            PackItem(content, "RemoveAdsPack", new Pack { isRemoveAds = true, skinIndex = -1 }, isRemoveAds: true),
            PackItem(content, "SkinPack", new Pack { coinCount = 1000, skinIndex = 4, weaponIndex = 4, ringIndex = 29, helmetIndex = 54, armorIndex = 79, bootIndex = 104 }),
            PackItem(content, "VipPack", new Pack { skinIndex = -1 }, isVip: true),
        };
        // The gem entries share the PackContent object with the packs, so all seven buttons sit
        // under one content.
        iap.gemShops = new List<GameObject>
        {
            PackItem(content, "Gems100", new Pack { gemCount = 100, skinIndex = -1 }),
            PackItem(content, "Gems500", new Pack { gemCount = 500, skinIndex = -1 }),
            PackItem(content, "Gems1200", new Pack { gemCount = 1200, skinIndex = -1 }),
        };
        return shop;
    }

    /// <summary>
    /// A list that shows the entry under its pointer (at the list's own position) on every move.
    /// </summary>
    private static ScrollRect ScrollList(string name, GameObject parent, GraphicRaycaster raycaster, ShopTabType type)
    {
        // The list's content is a child named Content. Its pointer is a separate child named
        // Pointer, so it stays at the list's position while the content moves.
        var scroll = Add<ScrollRect>(UI(name, parent));
        scroll.content = (RectTransform)UI("Content", scroll.gameObject).transform;
        var current = Add<GetCurrentIndexItem>(scroll.gameObject);
        current.m_Raycaster = raycaster;
        current.pointer = UI("Pointer", scroll.gameObject).transform;
        current.type = type;
        // ChangeValue is looked up by name and runs on each change of the scroll value.
        scroll.onValueChanged.AddPersistentListener(current, "ChangeValue");
        return scroll;
    }

    /// <summary>
    /// A list entry prefab: its frame takes the pointer's raycast, its icon does not.
    /// </summary>
    private static GameObject Entry(string name, out Image icon)
    {
        var entry = GameObject.CreatePrefab(name);
        entry.AddComponent<RectTransform>();
        icon = Pic("Icon", entry);
        // The frame image goes on the entry object itself, after the Icon child is made.
        Add<Image>(entry);
        return entry;
    }

    /// <summary>
    /// A pack entry: its button is the billing service's, so a tap pays nothing until the service
    /// reports a completed purchase.
    /// </summary>
    private static GameObject PackItem(GameObject content, string name, Pack pack, bool isRemoveAds = false, bool isVip = false)
    {
        var button = Btn(name, content);
        var item = Add<PackShopItem>(button.gameObject);
        item.pack = pack;
        item.buyBtn = button;
        // The IAPButton sits on the same object as the entry's Button.
        item.iapBtn = Add<IAPButton>(button.gameObject);
        item.isRemoveAdsBtn = isRemoveAds;
        item.isVipPack = isVip;
        return button.gameObject;
    }

    /// <summary>
    /// The inventory: five equipped slots and the worn skin, the gear tabs, the owned-item list and
    /// the item info popup.
    /// </summary>
    private InventoryManager CreateInventory(UIManager ui)
    {
        ui.inventoryUI = UI("InventoryPanel", mainUI, false);
        var inventory = Add<InventoryManager>(ui.inventoryUI);
        Btn("CloseInventory", ui.inventoryUI, ui.ShowMainPage);
        inventory.skinData = weapons;
        inventory.boxs = new List<Sprite>();
        for (int i = 0; i <= 5; i++)
        {
            inventory.boxs.Add(new Sprite("Box" + i));
        }
        // Each slot yields its box image, item icon and level label through the inventory's out
        // fields.
        Slot(ui.inventoryUI, "Weapon", out inventory.box_weapon, out inventory.weapon, out inventory.weaponUpgradeCount);
        Slot(ui.inventoryUI, "Ring", out inventory.box_ring, out inventory.ring, out inventory.ringUpgradeCount);
        Slot(ui.inventoryUI, "Helmet", out inventory.box_helmet, out inventory.helmet, out inventory.helmetUpgradeCount);
        Slot(ui.inventoryUI, "Armor", out inventory.box_armor, out inventory.armor, out inventory.armorUpgradeCount);
        Slot(ui.inventoryUI, "Boot", out inventory.box_boot, out inventory.boot, out inventory.bootUpgradeCount);
        inventory.box_skin = Pic("SkinSlot", ui.inventoryUI);
        inventory.skin = Pic("Skin", inventory.box_skin.gameObject);
        inventory.showWeaponbtn = Btn("WeaponTab", ui.inventoryUI);
        inventory.showRingBtn = Btn("RingTab", ui.inventoryUI);
        inventory.showHelmetbtn = Btn("HelmetTab", ui.inventoryUI);
        inventory.showArmorBtn = Btn("ArmorTab", ui.inventoryUI);
        inventory.showBootBtn = Btn("BootTab", ui.inventoryUI);
        var owned = Add<ScrollRect>(UI("OwnedItems", ui.inventoryUI));
        owned.content = (RectTransform)UI("Content", owned.gameObject).transform;
        // InvenItemList sits on the owned list's content, not on the list object.
        Add<InvenItemList>(owned.content.gameObject);
        inventory.itemIven = owned.gameObject;
        var entry = Entry("OwnedItem", out _);
        Label("Level", entry);
        // An owned entry gets a Level label and a Button on top of Entry's icon and frame.
        Add<Button>(entry);
        root.GetComponentInChildren<ItemPooler>().pools.Add(new Pooler { type = PoolType.InvenItem, prefab = entry });

        var info = UI("ItemInfo", ui.inventoryUI, false);
        inventory.informationShow = info;
        inventory.itemName = Label("ItemName", info);
        inventory.upgradeCountText = Label("Level", info);
        inventory.box = Pic("Box", info);
        inventory.icon = Pic("Icon", info);
        inventory.line1Txt = Label("Line1", info);
        inventory.line2Txt = Label("Line2", info);
        inventory.closeBtn = Btn("CloseInfo", info);
        inventory.canUpgradeGameObject = UI("CanUpgrade", info);
        inventory.upgradeCoinBtn = Btn("UpgradeCoin", inventory.canUpgradeGameObject);
        inventory.upgradeCoinCostText = Label("CoinCost", inventory.canUpgradeGameObject);
        inventory.upgradeGemBtn = Btn("UpgradeGem", inventory.canUpgradeGameObject);
        inventory.ugradeGemCostText = Label("GemCost", inventory.canUpgradeGameObject);
        inventory.sellBtn = Btn("Sell", inventory.canUpgradeGameObject);
        inventory.sellText = Label("SellValue", inventory.canUpgradeGameObject);
        // The MaxLevel group is created with false, unlike CanUpgrade, and has its own sell button
        // and value.
        inventory.cantUpgadeGameObject = UI("MaxLevel", info, false);
        inventory.sellCanUpBtn = Btn("SellMax", inventory.cantUpgadeGameObject);
        inventory.sellTextCantUp = Label("SellValueMax", inventory.cantUpgadeGameObject);
        return inventory;
    }

    /// <summary>
    /// The box is read with GetComponent&lt;Image&gt; from the slot button's own object. The icon
    /// and level label are children named after the slot.
    /// </summary>
    private static void Slot(GameObject parent, string name, out Image box, out Image icon, out Text level)
    {
        var button = Btn(name + "Slot", parent);
        box = button.GetComponent<Image>();
        icon = Pic(name, button.gameObject);
        level = Label(name + "Level", button.gameObject);
    }
}
