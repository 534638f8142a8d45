/*
 * Drives the shop screen: tab buttons switch between a skin panel and an item panel. The item and
 * skin detail views store the selected entry in curItemIndex or curSkinIndex, and the buy and
 * equip handlers read it from there. Every purchase goes through one shared confirm popup, whose
 * yes and no buttons are rewired on each request after ShowPopupBuy clears their old listeners. A
 * confirmed purchase deducts coin or gem through GameManager, saves the updated item or skin list,
 * refreshes the currency display through UIManager and posts events so other views can react. Pack
 * and gem offers are handed to IAPManager after the normal shop panel is hidden.
 */
using System;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public static ShopManager ins;
    [Header("Shop GameObject")]
    public GameObject skinShop;
    [Header("Shop GameObject")]
    public GameObject itemShop;
    /// <summary>
    /// Shared confirm dialog for every coin and gem purchase, driven by yesBtn and noBtn.
    /// </summary>
    public GameObject buyPopup;

    public Button yesBtn;
    public Button noBtn;

    [Header("Data")]
    public WeaponData skinData;
    /// <summary>
    /// Data position of the item last shown by ShowItemInfor; BuyItemCoin reads it to find the
    /// price and stores it as the bought item's index.
    /// </summary>
    public int curItemIndex;
    /// <summary>
    /// Skin chosen in ShowSkinInfor and used by both skin buy handlers and Equip_Skin; it is set
    /// even when no matching skin record is found.
    /// </summary>
    public int curSkinIndex;
    public ShopTabType type;
    /// <summary>
    /// Slot of the item last shown, set by ShowItemInfor and read inside the purchase confirm
    /// handler to choose which equip slot to check.
    /// </summary>
    private ItemType itemType;
    #region Item Shop
        /// <summary>
        /// Frame sprites picked by an item's star value, so there must be an entry for every star
        /// value in use.
        /// </summary>
        public List<Sprite> boxs;
        public Button showWeaponbtn;
        public Button showRingBtn;
        public Button showHelmetbtn;
        public Button showArmorBtn;
        public Button showBootBtn;
        public Button showSkinBtn;
        public Image titleIcon;
        public Sprite weaponIcon;
        public Sprite skinIcon;
        public Sprite helmetIcon;
        public Sprite ringIcon;
        public Sprite armorIcon;
        public Sprite bootIcon;
        public GameObject packShop;
        public GameObject normalShop;
        [Header("Item Infor")]
        public GameObject itemInfor;
        public Button buyItemCoinBtn;
        [Header("Item Shop Infor")]
        public Text itemName;
        public Image boxItem;
        public Image itemIcon;
        public Text line1Infor;
        public Text line2Infor;
        public Text costText;
    #endregion
    #region Skin Shop
        public Button buySkinCoinBtn;
        public Button buySkinGemBtn;


        /// <summary>
        /// Preview of the selected skin; ShowSkinInfor changes its skin and reads its name back.
        /// </summary>
        public GraphicInventory uiPlayer;
        public Button btnEquip;
        public Text currentEquip;
        public Text skinNameText;
        public Text skinCostTxt;
        public Text skinGemCostTxt;
    #endregion

    /// <summary>
    /// Wires the fixed tab, buy and equip buttons once; the popup's yes and no buttons are left
    /// unwired here because each purchase attaches its own handlers.
    /// </summary>
    private void Awake()
    {
        buyItemCoinBtn.onClick.AddListener(BuyItemCoin);
        buySkinCoinBtn.onClick.AddListener(BuySkinCoin);
        buySkinGemBtn.onClick.AddListener(BuySkinGem);
        showWeaponbtn.onClick.AddListener(ShowWeaponShop);
        showRingBtn.onClick.AddListener(ShowRingShop);
        showHelmetbtn.onClick.AddListener(ShowHelmetShop);
        showArmorBtn.onClick.AddListener(ShowArmorShop);
        showBootBtn.onClick.AddListener(ShowBootShop);
        showSkinBtn.onClick.AddListener(ShowSkinShop);
        btnEquip.onClick.AddListener(Equip_Skin);
    }

    /// <summary>
    /// Each time the shop opens it returns to the normal panel on the skin tab, so a pack view or
    /// item tab from the last visit is not kept.
    /// </summary>
    void OnEnable()
    {
        packShop.SetActive(false);
        normalShop.SetActive(true);

        ShowSkinShop();
    }

    #region Show ItemShop
    /// <summary>
    /// Switches to the item panel, highlights the weapon tab, previews the entry at a fixed
    /// position in itemData.data and posts OnChangeItemShop so listeners can follow the tab change.
    /// </summary>
    public void ShowWeaponShop()
    {
        skinShop.SetActive(false);
        itemShop.SetActive(true);
        ShowWhenPress(showWeaponbtn);
        titleIcon.sprite = weaponIcon;
        titleIcon.SetNativeSize();

        Item item = GameManager.ins.itemData.data[0];
        int maxLevel = GameManager.ins.GetMaxCampaignLevelPass();
        // The buy button shows only when the highest passed campaign level is at least
        // conditionUnlock minus one; with conditionUnlock 5, level 4 must be passed.
        ShowItemInfor(ItemType.Weapon, item.index, maxLevel >= (item.conditionUnlock - 1));
        this.PostEvent(EventID.OnChangeItemShop, ItemType.Weapon);
    }
    public void ShowSkinShop()
    {
        ItemPooler.ins.SetInActiveall(PoolType.ShopItem);
        skinShop.SetActive(true);
        itemShop.SetActive(false);
        titleIcon.sprite = skinIcon;
        titleIcon.SetNativeSize();
        ShowWhenPress(showSkinBtn);
    }

    /// <summary>
    /// Same flow as ShowWeaponShop for the armor slot, starting from a different fixed entry in
    /// itemData.data.
    /// </summary>
    public void ShowArmorShop()
    {
        skinShop.SetActive(false);
        itemShop.SetActive(true);
        ShowWhenPress(showArmorBtn);
        titleIcon.sprite = armorIcon;
        titleIcon.SetNativeSize();

        Item item = GameManager.ins.itemData.data[75];
        int maxLevel = GameManager.ins.GetMaxCampaignLevelPass();
        ShowItemInfor(ItemType.Armor, item.index, maxLevel >= (item.conditionUnlock - 1));
        this.PostEvent(EventID.OnChangeItemShop, ItemType.Armor);
    }

    /// <summary>
    /// Same flow as ShowWeaponShop for the ring slot, from its own fixed entry.
    /// </summary>
    public void ShowRingShop()
    {
        skinShop.SetActive(false);
        itemShop.SetActive(true);
        ShowWhenPress(showRingBtn);
        titleIcon.sprite = ringIcon;
        titleIcon.SetNativeSize();

        Item item = GameManager.ins.itemData.data[25];
        int maxLevel = GameManager.ins.GetMaxCampaignLevelPass();
        ShowItemInfor(ItemType.Ring, item.index, maxLevel >= (item.conditionUnlock - 1));
        this.PostEvent(EventID.OnChangeItemShop, ItemType.Ring);
    }

    /// <summary>
    /// Same flow as ShowWeaponShop for the helmet slot, from its own fixed entry.
    /// </summary>
    public void ShowHelmetShop()
    {
        skinShop.SetActive(false);
        itemShop.SetActive(true);
        ShowWhenPress(showHelmetbtn);
        titleIcon.sprite = helmetIcon;
        titleIcon.SetNativeSize();

        Item item = GameManager.ins.itemData.data[50];
        int maxLevel = GameManager.ins.GetMaxCampaignLevelPass();
        ShowItemInfor(ItemType.Helmet, item.index, maxLevel >= (item.conditionUnlock - 1));
        this.PostEvent(EventID.OnChangeItemShop, ItemType.Helmet);
    }

    /// <summary>
    /// Same flow as ShowWeaponShop for the boot slot, from its own fixed entry.
    /// </summary>
    public void ShowBootShop()
    {
        skinShop.SetActive(false);
        itemShop.SetActive(true);
        ShowWhenPress(showBootBtn);
        titleIcon.sprite = bootIcon;
        titleIcon.SetNativeSize();

        Item item = GameManager.ins.itemData.data[100];
        int maxLevel = GameManager.ins.GetMaxCampaignLevelPass();
        ShowItemInfor(ItemType.Boot, item.index, maxLevel >= (item.conditionUnlock - 1));
        this.PostEvent(EventID.OnChangeItemShop, ItemType.Boot);
    }
    /// <summary>
    /// Raised, full-size look for the selected tab: y set to -185 and scale 1, keeping its x.
    /// </summary>
    void ShowButton(Button btnShow)
    {
        RectTransform rect = btnShow.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -185f);
        rect.localScale = Vector3.one;
    }
    /// <summary>
    /// Resting look for an unselected tab: y set to -170 and scale 0.8, keeping its x.
    /// </summary>
    void HideButton(Button btnHide)
    {
        RectTransform rect = btnHide.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -170f);
        rect.localScale = Vector3.one * .8f;
    }
    /// <summary>
    /// Resets all six tabs first and then raises the pressed one; reversing the order would leave
    /// every tab, the pressed one included, in the resting look.
    /// </summary>
    void ShowWhenPress(Button btn)
    {
        HideButton(showHelmetbtn);
        HideButton(showWeaponbtn);
        HideButton(showRingBtn);
        HideButton(showArmorBtn);
        HideButton(showBootBtn);
        HideButton(showSkinBtn);

        ShowButton(btn);
    }
    #endregion
    #region Hide Pack Shop
    /// <summary>
    /// If the shop is not open yet, UIManager is asked to open it first; the panel swap comes after
    /// that call, so any reset done when the object activates is overridden and the pack panel
    /// stays visible.
    /// </summary>
    public void ShowPackShop()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            UIManager.ins.ShowShop();
        }
        normalShop.SetActive(false);
        packShop.SetActive(true);
        IAPManager.ins.ShowPackShop();
    }
    /// <summary>
    /// Same as ShowPackShop, but asks IAPManager for the gem offers.
    /// </summary>
    public void ShowGemShop()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            UIManager.ins.ShowShop();
        }
        normalShop.SetActive(false);
        packShop.SetActive(true);
        IAPManager.ins.ShowGemShop();
    }

    #endregion

    #region ItemShop

    /// <summary>
    /// Fills the detail panel for the item at data position index and stores type and index for
    /// BuyItemCoin. Each stat line shows position 0 against position 9 of an upgrade array, so
    /// those arrays need at least ten entries. The price shown is upgradeCost[0], the same value
    /// BuyItemCoin charges.
    /// </summary>
    public void ShowItemInfor(ItemType type, int index, bool isCanBuy)
    {
        itemInfor.SetActive(true);
        itemType = type;
        curItemIndex = index;
        Item item = GameManager.ins.itemData.data[index];
        boxItem.sprite = boxs[item.star];
        itemIcon.sprite = item.icon;
        itemIcon.SetNativeSize();
        costText.text = item.upgradeCost[0].ToString();
        itemName.text = item.itemName;
        // Weapon shows attack, ring shows crit rate and crit damage with a 1.5x icon, and armor,
        // helmet and boot show health; None changes neither line, and any other value throws.
        switch (type)
        {
            case ItemType.Weapon:
                line1Infor.gameObject.SetActive(true);
                line2Infor.gameObject.SetActive(false);
                itemIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                line1Infor.text = "Atk:\t" + item.upgradeAttack[0] + "/ Max:\t" + item.upgradeAttack[9];
                break;
            case ItemType.Ring:
                line1Infor.gameObject.SetActive(true);
                line2Infor.gameObject.SetActive(true);
                itemIcon.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                line1Infor.text = "Crit:\t" + item.upgradeCritRate[0] + "/ Max:\t" + item.upgradeCritRate[9];
                line2Infor.text = "Crit Dmg:\t" + item.upgradeCritDamage[0] + "/ Max:\t" + item.upgradeCritDamage[9];
                break;
            case ItemType.Armor:
                line1Infor.gameObject.SetActive(true);
                line2Infor.gameObject.SetActive(false);
                itemIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                line1Infor.text = "Health:\t" + item.upgradeHealth[0] + "/ Max:\t" + item.upgradeHealth[9];
                break;
            case ItemType.Helmet:
                line1Infor.gameObject.SetActive(true);
                line2Infor.gameObject.SetActive(false);
                itemIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                line1Infor.text = "Health:\t" + item.upgradeHealth[0] + "/ Max:\t" + item.upgradeHealth[9];
                break;
            case ItemType.Boot:
                line1Infor.gameObject.SetActive(true);
                line2Infor.gameObject.SetActive(false);
                itemIcon.transform.localScale = new Vector3(1f, 1f, 1f);
                line1Infor.text = "Health:\t" + item.upgradeHealth[0] + "/ Max:\t" + item.upgradeHealth[9];
                break;
            case ItemType.None:
                break;
            default:
                throw new ArgumentOutOfRangeException("type", type, null);
        }
        // isCanBuy comes from the caller's unlock check; when it is false the buy button is
        // hidden, so BuyItemCoin cannot be reached from this panel.
        if (!isCanBuy)
        {
            buyItemCoinBtn.gameObject.SetActive(false);
        }
        else
        {
            buyItemCoinBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the confirm popup only when the coin balance covers upgradeCost[0]; with too little
    /// coin nothing happens. The balance and the item are read at this point and captured by the
    /// yes handler, which charges from that captured balance.
    /// </summary>
    public void BuyItemCoin()
    {
        int index = -1;
        int maxIndex = GameManager.ins.GetMaxID();
        List<ItemInfor> items = GameManager.ins.itemInfors;
        Item item = GameManager.ins.itemData.data[curItemIndex];
        int coin = GameManager.ins.GetCoin();
        if (coin >= item.upgradeCost[0])
        {
            // ShowPopupBuy clears the yes and no listeners, so it must run before the new handlers
            // are added; otherwise handlers from earlier requests would fire as well.
            ShowPopupBuy();
            yesBtn.onClick.AddListener(() =>
            {
                HidePopupBuy();
                coin -= item.upgradeCost[0];
                GameManager.ins.SetCoin(coin);
                UIManager.ins.ChangeCoin(coin);
                // An index of -1 from a slot getter means nothing is equipped in that slot, so the
                // new item's id becomes that slot's index. ItemType.None returns before any item
                // record is added.
                switch (itemType)
                {
                    case ItemType.Weapon:
                        index = GameManager.ins.GetWeaponIndex();
                        if (index == -1)
                        {
                            GameManager.ins.SetWeaponIndex(maxIndex + 1);
                        }
                        break;
                    case ItemType.Ring:
                        index = GameManager.ins.GetRingIndex();
                        if (index == -1)
                        {
                            GameManager.ins.SetRingIndex(maxIndex + 1);
                        }

                        break;
                    case ItemType.Armor:
                        index = GameManager.ins.GetArmorIndex();
                        if (index == -1)
                        {
                            GameManager.ins.SetArmorIndex(maxIndex + 1);
                        }

                        break;
                    case ItemType.Helmet:
                        index = GameManager.ins.GetHelmetIndex();
                        if (index == -1)
                        {
                            GameManager.ins.SetHelmetIndex(maxIndex + 1);
                        }

                        break;
                    case ItemType.Boot:
                        index = GameManager.ins.GetBootIndex();
                        if (index == -1)
                        {
                            GameManager.ins.SetBootIndex(maxIndex + 1);
                        }

                        break;
                    case ItemType.None:
                        return;
                    default:
                        break;
                }

                // With maxIndex 7 and an empty weapon slot, the slot is set to 8 and the new
                // record gets id 8 and state Equip. With a weapon already equipped, the record
                // gets id 8 and state UnLock. Either way the max id is raised to 8 and the list is
                // saved before OnBuyItem is posted.
                if (index != -1)
                {
                    ItemInfor infor = new ItemInfor();
                    infor.state = EquipmentState.UnLock;
                    infor.index = curItemIndex;
                    infor.itemType = itemType;
                    infor.upgradeCount = 1;
                    infor.id = maxIndex + 1;
                    GameManager.ins.SetaMaxID(maxIndex + 1);
                    items.Add(infor);
                    GameManager.ins.SetItemInfor(items);
                    this.PostEvent(EventID.OnBuyItem, itemType);
                }
                else
                {
                    ItemInfor infor = new ItemInfor();
                    infor.state = EquipmentState.Equip;
                    infor.index = curItemIndex;
                    infor.itemType = itemType;
                    infor.upgradeCount = 1;
                    infor.id = maxIndex + 1;
                    GameManager.ins.SetaMaxID(maxIndex + 1);
                    items.Add(infor);
                    GameManager.ins.SetItemInfor(items);
                    this.PostEvent(EventID.OnBuyItem, itemType);
                }
            });
            // No only closes the popup; coins are charged only from the yes handler.
            noBtn.onClick.AddListener(HidePopupBuy);
        }
    }
    #endregion

    #region Skin
    /// <summary>
    /// Buys the skin at curSkinIndex for buyCost coins through the confirm popup and equips it at
    /// once. The skin at the saved equipped position becomes UnLock and the bought one becomes
    /// Equip. Both the list and the equipped index are saved before the change events fire.
    /// </summary>
    public void BuySkinCoin()
    {
        var wp = GameManager.ins.weaponData.weaponDatas[curSkinIndex];
        int playerCoin = GameManager.ins.GetCoin();

        if (playerCoin >= wp.buyCost)
        {
            ShowPopupBuy();
            yesBtn.onClick.AddListener(() =>
            {
                HidePopupBuy();
                playerCoin -= wp.buyCost;
                GameManager.ins.SetCoin(playerCoin);
                UIManager.ins.ChangeCoin(playerCoin);
                List<SkinInfor> skins = GameManager.ins.skinInfors;
                int currentEquipIndex = GameManager.ins.GetSkinIndex();
                var currentSkin = skins[currentEquipIndex];
                //unequip current
                currentSkin.state = EquipmentState.UnLock;

                //equip new skin
                skins[curSkinIndex].state = EquipmentState.Equip;
                GameManager.ins.SetSkinInfor(skins);
                GameManager.ins.SetSkinIndex(curSkinIndex);

                this.PostEvent(EventID.OnBuySkin);
                this.PostEvent(EventID.OnWeaponSkinChange, curSkinIndex);

                // The bought skin is now the equipped one, so the buy and equip buttons give way
                // to the current-equipment label, matching the Equip case in ShowSkinInfor.
                btnEquip.gameObject.SetActive(false);
                buySkinCoinBtn.gameObject.SetActive(false);
                buySkinGemBtn.gameObject.SetActive(false);
                currentEquip.gameObject.SetActive(true);
                currentEquip.text = "Current Equipment";
            });
            noBtn.onClick.AddListener(HidePopupBuy);
        }
    }
    /// <summary>
    /// Same flow as BuySkinCoin, but priced in gems at buyCost / 10 with integer division, so a
    /// buyCost of 1505 costs 150 gems; playerCoin holds the gem balance here.
    /// </summary>
    public void BuySkinGem()
    {
        var wp = GameManager.ins.weaponData.weaponDatas[curSkinIndex];

        int playerCoin = GameManager.ins.GetGem();

        if (playerCoin >= wp.buyCost / 10)
        {
            ShowPopupBuy();
            yesBtn.onClick.AddListener(() =>
            {
                HidePopupBuy();
                playerCoin -= wp.buyCost / 10;
                GameManager.ins.SetGem(playerCoin);
                UIManager.ins.ChangeGem(playerCoin);
                List<SkinInfor> skins = GameManager.ins.skinInfors;
                int currentEquipIndex = GameManager.ins.GetSkinIndex();
                var currentSkin = skins[currentEquipIndex];
                //unequip current
                currentSkin.state = EquipmentState.UnLock;

                //equip new skin
                skins[curSkinIndex].state = EquipmentState.Equip;
                GameManager.ins.SetSkinInfor(skins);
                GameManager.ins.SetSkinIndex(curSkinIndex);

                this.PostEvent(EventID.OnBuySkin);
                this.PostEvent(EventID.OnWeaponSkinChange, curSkinIndex);

                btnEquip.gameObject.SetActive(false);
                buySkinCoinBtn.gameObject.SetActive(false);
                buySkinGemBtn.gameObject.SetActive(false);
                currentEquip.gameObject.SetActive(true);
                currentEquip.text = "Current Equipment";
            });
            noBtn.onClick.AddListener(HidePopupBuy);
        }
    }
    /// <summary>
    /// Stores index as the selected skin, then sets the buttons from the skin record whose
    /// skinIndex matches. If no record matches, it returns before touching the buttons, the preview
    /// or the name. When isCanBuy is false, all buy and equip buttons hide and a cannot-buy label
    /// shows, whatever the skin's state.
    /// </summary>
    public void ShowSkinInfor(int index, bool isCanBuy)
    {
        curSkinIndex = index;
        var skin = GameManager.ins.skinInfors.Find(s => s.skinIndex == index);
        if (skin == null)
        {
            return;
        }

        if (isCanBuy)
        {
            switch (skin.state)
            {
                case EquipmentState.Equip:
                    btnEquip.gameObject.SetActive(false);
                    buySkinCoinBtn.gameObject.SetActive(false);
                    buySkinGemBtn.gameObject.SetActive(false);
                    currentEquip.gameObject.SetActive(true);
                    currentEquip.text = "Current Equipment";
                    break;
                case EquipmentState.UnLock:
                    btnEquip.gameObject.SetActive(true);
                    buySkinCoinBtn.gameObject.SetActive(false);
                    buySkinGemBtn.gameObject.SetActive(false);
                    currentEquip.gameObject.SetActive(false);
                    break;
                case EquipmentState.Lock:
                    btnEquip.gameObject.SetActive(false);
                    buySkinCoinBtn.gameObject.SetActive(true);
                    buySkinGemBtn.gameObject.SetActive(true);
                    currentEquip.gameObject.SetActive(false);
                    // Prices are read from skinData here; the gem price is cost / 10 cut to an
                    // int, so 1505 shows 150, following the same buyCost / 10 rule as BuySkinGem.
                    float cost = skinData.weaponDatas[index].buyCost;
                    skinCostTxt.text = cost + string.Empty;
                    skinGemCostTxt.text = (int)(cost / 10) + string.Empty;
                    break;
            }
        }
        else
        {
            btnEquip.gameObject.SetActive(false);
            buySkinCoinBtn.gameObject.SetActive(false);
            buySkinGemBtn.gameObject.SetActive(false);
            currentEquip.gameObject.SetActive(true);
            currentEquip.text = "Can't Buy This Item";
        }

        // The name is read from uiPlayer only after ChangeSkin has run on it.
        uiPlayer.ChangeSkin(index);
        skinNameText.text = uiPlayer.skinName;
    }
    /// <summary>
    /// Equips an owned skin without charging. The skin at the saved equipped position in skinInfors
    /// becomes UnLock and the one at curSkinIndex becomes Equip. Both are saved before OnBuySkin
    /// and OnWeaponSkinChange are posted, so listeners see the new state.
    /// </summary>
    public void Equip_Skin()
    {
        List<SkinInfor> skins = GameManager.ins.skinInfors;
        int currentEquipIndex = GameManager.ins.GetSkinIndex();
        var currentSkin = skins[currentEquipIndex];
        //unequip current
        currentSkin.state = EquipmentState.UnLock;

        //equip new skin
        skins[curSkinIndex].state = EquipmentState.Equip;
        GameManager.ins.SetSkinInfor(skins);
        GameManager.ins.SetSkinIndex(curSkinIndex);

        this.PostEvent(EventID.OnBuySkin);
        this.PostEvent(EventID.OnWeaponSkinChange, curSkinIndex);

        btnEquip.gameObject.SetActive(false);
        buySkinCoinBtn.gameObject.SetActive(false);
        buySkinGemBtn.gameObject.SetActive(false);
        currentEquip.gameObject.SetActive(true);
        currentEquip.text = "Current Equipment";
    }
    #endregion
    #region Buy Popup
    /// <summary>
    /// Clears both popup buttons' listeners on every open; each purchase adds its handlers after
    /// this call, so a confirm runs only the latest request's purchase.
    /// </summary>
    public void ShowPopupBuy()
    {
        buyPopup.SetActive(true);
        yesBtn.onClick.RemoveAllListeners();
        noBtn.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// Only hides the popup; the listeners stay in place until the next ShowPopupBuy clears them.
    /// </summary>
    public void HidePopupBuy()
    {
        buyPopup.SetActive(false);
    }
    #endregion
}
