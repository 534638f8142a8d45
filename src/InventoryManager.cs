/*
 * Runs an inventory screen: five gear slots (weapon, ring, armor, helmet, boot) plus a skin image,
 * a detail panel for one item, and actions to unequip, equip, upgrade with coins or gems, and
 * sell. Saved state lives on GameManager.ins: the ItemInfor list, the equipped id per slot, the
 * skin index, coins and gems. Each action edits ItemInfor entries, writes them back with
 * SetItemInfor and the slot setters, then posts EventID.OnBuyItem, which this component's own
 * onBuyItem listener handles to repaint the slots. curIndex and itemType carry the chosen item
 * from ShowInformation or Equip_Item to Sell_Item and the upgrade methods. Start reads
 * GameManager.ins.itemData, so GameManager.ins must already be set up when Start runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DemoObserver;

public class InventoryManager : MonoBehaviour
{
    /// <summary>
    /// Static instance; CountDown sends its single-tap and double-tap results through this
    /// reference.
    /// </summary>
    public static InventoryManager ins;
    public GameObject itemIven;

    /// <summary>
    /// Frame sprites indexed by an item's star value, with index 0 used for an empty slot, so the
    /// list needs more entries than the highest star.
    /// </summary>
    public List<Sprite> boxs;

    [Space(2)]
    public WeaponData skinData;

    /// <summary>
    /// Item catalog taken from GameManager in Start; ItemInfor.index picks an entry in its data
    /// list.
    /// </summary>
    private ItemData itemData;
    /// <summary>
    /// Id of the selected item, matched against ItemInfor.id rather than a list position;
    /// Sell_Item, Upgrade_Item and Upgrade_Gem_Item act on it.
    /// </summary>
    public int curIndex;
    public ShopTabType type;


    /// <summary>
    /// Set by ShowInformation and Equip_Item; Sell_Item posts this value with OnBuyItem.
    /// </summary>
    private ItemType itemType;

    [Space(2)] 
    public Image helmet;

    [Space(2)] 
    public Image armor;

    [Space(2)] 
    public Image boot;

    [Space(2)] 
    public Image weapon;

    [Space(2)] 
    public Image ring;

    [Space(2)] 
    public Image skin;

    public Image box_helmet;
    public Image box_armor;
    public Image box_boot;
    public Image box_weapon;
    public Image box_ring;
    public Image box_skin;

    public Text helmetUpgradeCount;
    public Text armorUpgradeCount;
    public Text bootUpgradeCount;
    public Text weaponUpgradeCount;
    public Text ringUpgradeCount;

    public Button showWeaponbtn;
    public Button showRingBtn;
    public Button showHelmetbtn;
    public Button showArmorBtn;
    public Button showBootBtn;

    /// <summary>
    /// Taps counted during CountDown's 0.4 second window.
    /// </summary>
    private int clickCount;

    [Header("Show Infor Item")]
    [Space(1)]

    public Text itemName;
    public Text upgradeCountText;

    public Image box;
    public Image icon;
    public Text line1Txt;
    public Text line2Txt;

    public Button upgradeCoinBtn;
    public Button upgradeGemBtn;
    public Button closeBtn;
    public Button sellBtn;
    public Button sellCanUpBtn;

    public Text upgradeCoinCostText;
    public Text ugradeGemCostText;

    public Text sellText;
    public Text sellTextCantUp;

    public GameObject canUpgradeGameObject;
    public GameObject cantUpgadeGameObject;

    public GameObject informationShow;

    /// <summary>
    /// Sell value computed by the last ShowInformation call; Sell_Item adds this stored value as it
    /// stands.
    /// </summary>
    private int sellCost;

    private void Start()
    {
        // Both handlers ignore their parameter and re-read everything from GameManager.
        this.RegisterListener(EventID.OnBuySkin, (param) => OnBuySkin(param));
        this.RegisterListener(EventID.OnBuyItem, (param) => onBuyItem(param));

        itemData = GameManager.ins.itemData;
        upgradeCoinBtn.onClick.AddListener(Upgrade_Item);
        closeBtn.onClick.AddListener(CloseInfor);
        sellBtn.onClick.AddListener(Sell_Item);
        sellCanUpBtn.onClick.AddListener(Sell_Item);
        upgradeGemBtn.onClick.AddListener(Upgrade_Gem_Item);

        // Each slot frame also acts as a button; its handler does nothing when that slot holds -1.
        box_weapon.GetComponent<Button>().onClick.AddListener(UnEquipWeapon);
        box_helmet.GetComponent<Button>().onClick.AddListener(UnEquipHelmet);
        box_armor.GetComponent<Button>().onClick.AddListener(UnEquipArmor);
        box_boot.GetComponent<Button>().onClick.AddListener(UnEquipBoot);
        box_ring.GetComponent<Button>().onClick.AddListener(UnEquipRing);
        showWeaponbtn.onClick.AddListener(ShowWeaponInven);
        showRingBtn.onClick.AddListener(ShowRingInven);
        showHelmetbtn.onClick.AddListener(ShowHelmetInven);
        showArmorBtn.onClick.AddListener(ShowArmorInven);
        showBootBtn.onClick.AddListener(ShowBootInven);

        // Paints the current skin and gear once, before any event has been posted.
        OnBuySkin(null);
        onBuyItem(null);
        // Sends OnBuyItem to every listener, including this component's onBuyItem.
        this.PostEvent(EventID.OnBuyItem, ItemType.Weapon);
    }

    private void OnEnable()
    {
        // Every time the screen is shown, it opens on the weapon tab with the detail panel closed.
        ShowWeaponInven();
    }

    /// <summary>
    /// Each tap starts a new coroutine and raises clickCount. The first coroutine to wake after 0.4
    /// s reads the count, and StopAllCoroutines then cancels the coroutine queued by a second tap
    /// so that tap does not act again. Example: taps at 0 s and 0.2 s give a count of 2 at 0.4 s,
    /// so the item is unequipped. A lone tap gives 1, so the detail panel opens instead.
    /// </summary>
    IEnumerator CountDown(ItemType type, int index)
    {
        clickCount++;
        yield return new WaitForSeconds(0.4f);
        if (clickCount >= 2)
        {
            clickCount = 0;
            ins.UnEquipment(type, index);
            StopAllCoroutines();
        }
        else
        {
            clickCount = 0;
            ins.ShowInformation(type, index);
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Marks the item with this id as UnLock, saves the list, sets the slot's equipped id to -1 and
    /// raises that slot's tab. The id must exist in the list.
    /// </summary>
    void UnEquipment(ItemType type, int index)
    {
        List<ItemInfor> inforItem = GameManager.ins.itemInfors;
        var item = inforItem.Find(s => s.id == index);
        item.state = EquipmentState.UnLock;


        GameManager.ins.SetItemInfor(inforItem);

        switch (type)
        {
            case ItemType.Weapon:
                GameManager.ins.SetWeaponIndex(-1);
                ShowWhenPress(showWeaponbtn);
                break;
            case ItemType.Ring:
                GameManager.ins.SetRingIndex(-1);
                ShowWhenPress(showRingBtn);
                break;
            case ItemType.Armor:
                GameManager.ins.SetArmorIndex(-1);
                ShowWhenPress(showArmorBtn);
                break;
            case ItemType.Helmet:
                GameManager.ins.SetHelmetIndex(-1);
                ShowWhenPress(showHelmetbtn);
                break;
            case ItemType.Boot:
                GameManager.ins.SetBootIndex(-1);
                ShowWhenPress(showBootBtn);
                break;
            case ItemType.None:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }

        // Makes onBuyItem show the slot as empty.
        this.PostEvent(EventID.OnBuyItem, type);
    }

    private void UnEquipRing()
    {
        var id = GameManager.ins.GetRingIndex();
        // -1 marks an empty slot; the other slot handlers use the same check.
        if (id == -1)
        {
            return;
        }

        StartCoroutine(CountDown(ItemType.Ring, id));
    }

    private void UnEquipBoot()
    {
        var id = GameManager.ins.GetBootIndex();
        if (id == -1)
        {
            return;
        }

        StartCoroutine(CountDown(ItemType.Boot, id));
    }

    private void UnEquipArmor()
    {
        var id = GameManager.ins.GetArmorIndex();
        if (id == -1)
        {
            return;
        }

        StartCoroutine(CountDown(ItemType.Armor, id));
    }

    private void UnEquipHelmet()
    {
        var id = GameManager.ins.GetHelmetIndex();
        if (id == -1)
        {
            return;
        }

        StartCoroutine(CountDown(ItemType.Helmet, id));
    }

    private void UnEquipWeapon()
    {
        var id = GameManager.ins.GetWeaponIndex();
        if (id == -1)
        {
            return;
        }

        StartCoroutine(CountDown(ItemType.Weapon, id));
    }

    /// <summary>
    /// Repaints all five slots in the same way. An equipped id is looked up in the ItemInfor list,
    /// and its index then selects the catalog entry that supplies the icon, the star frame and a
    /// "+N" upgrade label. Example: a helmet with star 2 and upgradeCount 3 gets boxs[2] and the
    /// label "+3". An empty slot hides its icon and label and falls back to boxs[0].
    /// </summary>
    private void onBuyItem(object obj)
    {
        int h_Index = GameManager.ins.GetHelmetIndex();
        if (h_Index != -1)
        {
            helmet.enabled = true;
            helmetUpgradeCount.enabled = true;
            var hItemInfor = GameManager.ins.itemInfors.Find(s => s.id == h_Index);
            var helmetItem = itemData.data[hItemInfor.index];
            helmet.sprite = helmetItem.icon;
            box_helmet.sprite = boxs[helmetItem.star];
            helmetUpgradeCount.text = "+" + hItemInfor.upgradeCount;
            // Resizes the Image to fit the sprite that was just assigned.
            helmet.SetNativeSize();
           
        }
        else
        {
            helmet.enabled = false;
            box_helmet.sprite = boxs[0];
            helmetUpgradeCount.enabled = false;
        }

        int ar_Index = GameManager.ins.GetArmorIndex();
        if (ar_Index != -1)
        {
            armor.enabled = true;
            armorUpgradeCount.enabled = true;
            var arItemInfor = GameManager.ins.itemInfors.Find(s => s.id == ar_Index);
            var armorItem = itemData.data[arItemInfor.index];
            armor.sprite = armorItem.icon;
            box_armor.sprite = boxs[armorItem.star];
            armor.SetNativeSize();
            armorUpgradeCount.text = "+" + arItemInfor.upgradeCount;
        }
        else
        {
            armor.enabled = false;
            armorUpgradeCount.enabled = false;
            box_armor.sprite = boxs[0];
        }

        int boot_index = GameManager.ins.GetBootIndex();
        if (boot_index != -1)
        {
            boot.enabled = true;
            bootUpgradeCount.enabled = true;
            var bootItemInfor = GameManager.ins.itemInfors.Find(s => s.id == boot_index);

            var bootItem = itemData.data[bootItemInfor.index];
            boot.sprite = bootItem.icon;
            box_boot.sprite = boxs[bootItem.star];

            boot.SetNativeSize();
            bootUpgradeCount.text = "+" + bootItemInfor.upgradeCount;
        }
        else
        {
            boot.enabled = false;
            box_boot.sprite = boxs[0];
            bootUpgradeCount.enabled = false;
        }

        int at_Index = GameManager.ins.GetWeaponIndex();
        if (at_Index != -1)
        {
            weapon.enabled = true;
            weaponUpgradeCount.enabled = true;
            var weaponItemInfor = GameManager.ins.itemInfors.Find(s => s.id == at_Index);
            var weaponItem = itemData.data[weaponItemInfor.index];
            weapon.sprite = weaponItem.icon;
            box_weapon.sprite = boxs[weaponItem.star];
            weapon.SetNativeSize();
            weaponUpgradeCount.text = "+" + weaponItemInfor.upgradeCount;
        }
        else
        {
            weapon.enabled = false;
            box_weapon.sprite = boxs[0];
            weaponUpgradeCount.enabled = false;
        }

        int ring_index = GameManager.ins.GetRingIndex();
        if (ring_index != -1)
        {
            ring.enabled = true;
            ringUpgradeCount.enabled = true;
            var ringItemInfor = GameManager.ins.itemInfors.Find(s => s.id == ring_index);
            var ringItem = itemData.data[ringItemInfor.index];
            ring.sprite = ringItem.icon;
            box_ring.sprite = boxs[ringItem.star];
            ring.SetNativeSize();
            ringUpgradeCount.text = "+" + ringItemInfor.upgradeCount;
        }
        else
        {
            ring.enabled = false;
            box_ring.sprite = boxs[0];
            ringUpgradeCount.enabled = false;
        }
    }

    /// <summary>
    /// The skin index is a direct position in skinData.weaponDatas, not an item id. The icon's
    /// scale comes from that entry's scaler. With -1 the sprite is cleared and the scale is left as
    /// it was.
    /// </summary>
    private void OnBuySkin(object obj)
    {
        int skindIndex = GameManager.ins.GetSkinIndex();
        if (skindIndex != -1)
        {
            skin.sprite = skinData.weaponDatas[skindIndex].icon;
            skin.SetNativeSize();
            skin.transform.localScale = Vector3.one * skinData.weaponDatas[skindIndex].scaler;
        }
        else
        {
            skin.sprite = null;
        }
    }

    /// <summary>
    /// Hides the item grid object as well as the detail panel; the gear tab methods shown here
    /// leave itemIven unchanged.
    /// </summary>
    public void ShowSkinInven()
    {
        informationShow.SetActive(false);
        itemIven.SetActive(false);
    }

    /// <summary>
    /// Closes the detail panel, raises this tab, and posts OnInvenItemChange with the slot type so
    /// listeners can show items of that type. The other four Show…Inven methods do the same for
    /// their own slots.
    /// </summary>
    public void ShowWeaponInven()
    {
        informationShow.SetActive(false);
        ShowWhenPress(showWeaponbtn);
        this.PostEvent(EventID.OnInvenItemChange, ItemType.Weapon);
    }

    public void ShowRingInven()
    {
        informationShow.SetActive(false);
        ShowWhenPress(showRingBtn);
        this.PostEvent(EventID.OnInvenItemChange,ItemType.Ring);
    }

    public void ShowArmorInven()
    {
        informationShow.SetActive(false);
        ShowWhenPress(showArmorBtn);
        this.PostEvent(EventID.OnInvenItemChange, ItemType.Armor);
    }

    public void ShowHelmetInven()
    {
        informationShow.SetActive(false);
        ShowWhenPress(showHelmetbtn);
        this.PostEvent(EventID.OnInvenItemChange,ItemType.Helmet);
    }

    public void ShowBootInven()
    {
        informationShow.SetActive(false);
        ShowWhenPress(showBootBtn);
        this.PostEvent(EventID.OnInvenItemChange, ItemType.Boot);
    }

    #region Press Button
    /// <summary>
    /// The selected tab sits at y = 200 at full scale and the other tabs at y = 185 scaled to 0.8.
    /// x is kept as it was.
    /// </summary>
    private void ShowButton(Button btnShow)
    {
        var b = btnShow.GetComponent<RectTransform>();
        b.anchoredPosition = new Vector2(b.anchoredPosition.x, 200);
        b.localScale = Vector3.one;
    }

    private void HideButton(Button btnHide)
    {
        var b = btnHide.GetComponent<RectTransform>();
        b.anchoredPosition = new Vector2(b.anchoredPosition.x, 185);
        b.localScale = Vector3.one * 0.8f;
    }

    /// <summary>
    /// Lowers all five tabs first and then raises btn. btn is one of the five, so the order of
    /// these calls matters.
    /// </summary>
    private void ShowWhenPress(Button btn)
    {
        HideButton(showHelmetbtn);
        HideButton(showWeaponbtn);
        HideButton(showRingBtn);
        HideButton(showArmorBtn);
        HideButton(showBootBtn);
        ShowButton(btn);
    }
    #endregion

    /// <summary>
    /// Opens the detail panel for the item with this id. The itemType set from the argument is
    /// replaced a few lines later by the catalog entry's type.
    /// </summary>
    public void ShowInformation(ItemType type, int index)
    {
        informationShow.SetActive(true);
        itemType = type;
        curIndex = index;
        var item = GameManager.ins.itemInfors.Find(s => s.id == index);
        var itemInfor = itemData.data[item.index];

        int upgradeCount = item.upgradeCount;

        itemName.text = itemInfor.itemName;
        itemType = itemInfor.type;
        upgradeCountText.text = "+" + upgradeCount;
        icon.sprite = itemInfor.icon;
        box.sprite = boxs[itemInfor.star];
        
        // Below the cap of 10, upgradeCost[upgradeCount] is the price of the next level, and the
        // gem price is its integer tenth. The sell value is half of what has already been paid,
        // using integer division. Example: with costs 100, 200 and 300 and upgradeCount 2, the
        // coin price is 300, the gem price 30, the amount paid 300 and the sell value 150.
        if (upgradeCount < 10)
        {
            cantUpgadeGameObject.SetActive(false);
            canUpgradeGameObject.SetActive(true);

            upgradeCoinCostText.text = itemInfor.upgradeCost[upgradeCount].ToString();
            ugradeGemCostText.text = (itemInfor.upgradeCost[upgradeCount] / 10).ToString();
            int t = 0;
            for (int i = 0; i < upgradeCount; i++)
            {
                t += itemInfor.upgradeCost[i];
            }

            sellCost = (t / 2);
            sellText.text = sellCost + string.Empty;
        }
        else
        {
            // At the cap, the panel without upgrade buttons is shown; the sell value sums
            // upgradeCost[0] through upgradeCost[9].
            cantUpgadeGameObject.SetActive(true);
            canUpgradeGameObject.SetActive(false);

            int t = 0;
            for (int i = 0; i < upgradeCount; i++)
            {
                t += itemInfor.upgradeCost[i];
            }

            sellCost = (t / 2);
            sellTextCantUp.text = sellCost + string.Empty;
        }

        icon.SetNativeSize();

        // Switches on the saved record's itemType. Each stat is read at upgradeCount - 1, so this
        // expects upgradeCount to be at least 1. Weapons are tilted by -20 degrees, and rings are
        // scaled to 1.5 and show a second line.
        switch (item.itemType)
        {
            case ItemType.Weapon:
                line2Txt.enabled = false;
                line1Txt.text = "Atk:\t" + itemInfor.upgradeAttack[item.upgradeCount - 1];
                icon.transform.localScale = new Vector3(1f, 1f, 1f);
                icon.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -20f));
                break;
            case ItemType.Ring:
                line2Txt.enabled = true;
                line1Txt.text = "Crit:\t" + itemInfor.upgradeCritRate[item.upgradeCount - 1];
                line2Txt.text = "Crit Dmg:\t" + itemInfor.upgradeCritDamage[item.upgradeCount - 1];
                icon.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                icon.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f,0f));
                break;
            case ItemType.Armor:
            case ItemType.Helmet:
            case ItemType.Boot:
                line2Txt.enabled = false;
                line1Txt.text = "Health:\t" + itemInfor.upgradeHealth[item.upgradeCount - 1];
                icon.transform.localScale = new Vector3(1f, 1f, 1f);
                icon.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    void CloseInfor()
    {
        informationShow.SetActive(false);
    }

    /// <summary>
    /// The new coin total is calculated before the item is looked up. If curIndex is not in the
    /// list, the method returns and nothing is written.
    /// </summary>
    public void Sell_Item()
    {
        int t = GameManager.ins.GetCoin();
        t += sellCost;
        List<ItemInfor> inforStore = GameManager.ins.itemInfors;
        var item = inforStore.Find(s => s.id == curIndex);
        if (item == null)
        {
            return;
        }

        inforStore.Remove(item);

        // Selling an equipped item also empties its slot so that no slot keeps the id of a removed
        // item.
        if (item.state == EquipmentState.Equip)
        {
            switch (item.itemType)
            {
                case ItemType.Weapon:
                    GameManager.ins.SetWeaponIndex(-1);
                    break;
                case ItemType.Ring:
                    GameManager.ins.SetRingIndex(-1);
                    break;
                case ItemType.Armor:
                    GameManager.ins.SetArmorIndex(-1);
                    break;
                case ItemType.Helmet:
                    GameManager.ins.SetHelmetIndex(-1);
                    break;
                case ItemType.Boot:
                    GameManager.ins.SetBootIndex(-1);
                    break;
                case ItemType.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        GameManager.ins.SetItemInfor(inforStore);

        GameManager.ins.SetCoin(t);
        UIManager.ins.ChangeCoin(t);
        CloseInfor();
        // Posts the stored itemType, which comes from the last ShowInformation or Equip_Item call.
        this.PostEvent(EventID.OnBuyItem, itemType);
    }

    /// <summary>
    /// Puts item id into its type's slot and keeps the id that slot held before. If the slot was
    /// empty (-1), only the new item is marked Equip. Otherwise the new item becomes Equip and the
    /// old one UnLock. Example: the weapon slot holds id 4 and id 9 is equipped, so the weapon
    /// index becomes 9, id 9 is Equip and id 4 is UnLock.
    /// </summary>
    public void Equip_Item(ItemType type, int id)
    {
        itemType = type;
        curIndex = id;
        int index = -1;
        List<ItemInfor> inforItem = GameManager.ins.itemInfors;
        switch (itemType)
        {
            case ItemType.Weapon:
                index = GameManager.ins.GetWeaponIndex();
                GameManager.ins.SetWeaponIndex(curIndex);
                break;

            case ItemType.Ring:
                index = GameManager.ins.GetRingIndex();
                GameManager.ins.SetRingIndex(curIndex);
                break;

            case ItemType.Armor:
                index = GameManager.ins.GetArmorIndex();
                GameManager.ins.SetArmorIndex(curIndex);
                break;

            case ItemType.Helmet:
                index = GameManager.ins.GetHelmetIndex();
                GameManager.ins.SetHelmetIndex(curIndex);
                break;

            case ItemType.Boot:
                index = GameManager.ins.GetBootIndex();
                GameManager.ins.SetBootIndex(curIndex);
                break;

            case ItemType.None:
                break;

            default:
                break;
        }

        if (index == -1)
        {
            var newItem = inforItem.Find(s => s.id == curIndex);
            newItem.state = EquipmentState.Equip;
            GameManager.ins.SetItemInfor(inforItem);
            {
                this.PostEvent(EventID.OnBuyItem, itemType);
            }
        }
        else
        {
            var newItem = inforItem.Find(s => s.id == curIndex);
            var oldItem = inforItem.Find(s => s.id == index);
            newItem.state = EquipmentState.Equip;
            oldItem.state = EquipmentState.UnLock;
            GameManager.ins.SetItemInfor(inforItem);
            {
                this.PostEvent(EventID.OnBuyItem, itemType);
            }
        }
    }

    /// <summary>
    /// Does nothing if the selected item is missing, already at level 10, or costs more than the
    /// coins held. On success it plays a sound, raises GameManager's global UpgradeCount, subtracts
    /// upgradeCost[upgradeCount], adds one level and saves. It then repaints the slots, and
    /// ShowInformation refreshes the panel with the next level's price. Example: 500 coins and a
    /// cost of 300 leave 200 coins.
    /// </summary>
    public void Upgrade_Item()
    {
        List<ItemInfor> inforItem = GameManager.ins.itemInfors;
        var item = inforItem.Find(s => s.id == curIndex);
        if (item == null)
        {
            return;
        }

        if (item.upgradeCount == 10)
        {
            return;
        }

        int t = GameManager.ins.GetCoin();
        var itemInfor = itemData.data[item.index];

        Debug.Log(t + "   " + itemInfor.upgradeCost[item.upgradeCount]);

        if (t >= itemInfor.upgradeCost[item.upgradeCount])
        {
            {
                AudioManager.instance.PlayAudio(AudioType.UpgradeItem);
                GameManager.ins.UpgradeCount += 1;
                Debug.Log(GameManager.ins.UpgradeCount);
            }

            t -= itemInfor.upgradeCost[item.upgradeCount];
            item.upgradeCount++;
            GameManager.ins.SetItemInfor(inforItem);
            GameManager.ins.SetCoin(t);
            UIManager.ins.ChangeCoin(t);
            this.PostEvent(EventID.OnBuyItem, item.itemType);
            ShowInformation(item.itemType, curIndex);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Works like Upgrade_Item but pays in gems at the integer tenth of the coin price; a coin cost
    /// of 305 takes 30 gems.
    /// </summary>
    public void Upgrade_Gem_Item()
    {
        List<ItemInfor> inforItem = GameManager.ins.itemInfors;
        var item = inforItem.Find(s => s.id == curIndex);
        if (item == null)
        {
            return;
        }

        if (item.upgradeCount == 10)
        {
            return;
        }

        int t = GameManager.ins.GetGem();
        var itemInfor = itemData.data[item.index];

        if (t >= itemInfor.upgradeCost[item.upgradeCount] / 10)
        {
            {
                AudioManager.instance.PlayAudio(AudioType.UpgradeItem);
                GameManager.ins.UpgradeCount += 1;
                Debug.Log(GameManager.ins.UpgradeCount);
            }

            t -= itemInfor.upgradeCost[item.upgradeCount] / 10;
            item.upgradeCount++;
            GameManager.ins.SetItemInfor(inforItem);
            GameManager.ins.SetGem(t);
            UIManager.ins.ChangeGem(t);
            this.PostEvent(EventID.OnBuyItem, item.itemType);
            ShowInformation(item.itemType, curIndex);
        }
        else
        {
            return;
        }
    }
}
