/*
 * Rebuilds the inventory list for one item type whenever an inventory-change or purchase event
 * arrives with that type as its parameter: it hides all pooled inventory entries, then fills one
 * entry per item of that type whose state is UnLock, and that entry's button equips the item.
 */
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory's list of the owned, unequipped items of one type; an entry equips its item.
/// </summary>
public class InvenItemList : MonoBehaviour
{
    private void Awake()
    {
        this.RegisterListener(EventID.OnInvenItemChange, (param) => Show((ItemType)param));
        this.RegisterListener(EventID.OnBuyItem, (param) => Show((ItemType)param));
    }

    private void Show(ItemType type)
    {
        // Without this, entries of the type shown before would stay visible next to the new ones.
        ItemPooler.ins.SetInActiveall(PoolType.InvenItem);
        foreach (ItemInfor infor in GameManager.ins.itemInfors)
        {
            if (infor.itemType == type && infor.state == EquipmentState.UnLock)
            {
                Item item = GameManager.ins.itemData.data[infor.index];
                GameObject entry = ItemPooler.ins.GetObject(PoolType.InvenItem, transform);
                entry.name = infor.id.ToString();
                entry.GetComponent<Image>().sprite = InventoryManager.ins.boxs[item.star];
                entry.transform.GetChild(0).GetComponent<Image>().sprite = item.icon;
                entry.GetComponentInChildren<Text>().text = "+" + infor.upgradeCount;
                Button button = entry.GetComponent<Button>();
                // Pooled buttons keep their old listeners, so they are cleared before the new
                // equip call is added.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => InventoryManager.ins.Equip_Item(infor.itemType, infor.id));
            }
        }
    }
}
