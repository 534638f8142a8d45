using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop's lists: an ItemUI entry for every weapon skin, and the pooled entries of the gear tab
/// shown. Entries are named by index, which GetCurrentIndexItem reads under its pointer.
/// </summary>
public class ShopList : MonoBehaviour
{
    public ItemUI skinItem;
    public Transform skinContent;
    public ScrollRect itemScroll;

    private void Awake()
    {
        var skins = GameManager.ins.weaponData.weaponDatas;
        for (int i = 0; i < skins.Count; i++)
        {
            ItemUI entry = Instantiate(skinItem, skinContent);
            entry.name = i.ToString();
            entry.SetUp(skins[i], i);
        }
        this.RegisterListener(EventID.OnChangeItemShop, (param) => ShowItems((ItemType)param));
    }

    private void ShowItems(ItemType type)
    {
        ItemPooler.ins.SetInActiveall(PoolType.ShopItem);
        foreach (Item item in GameManager.ins.itemData.data)
        {
            if (item.type == type)
            {
                GameObject entry = ItemPooler.ins.GetObject(PoolType.ShopItem, itemScroll.content);
                entry.name = item.index.ToString();
                entry.GetComponent<Image>().sprite = ShopManager.ins.boxs[item.star];
                entry.transform.GetChild(0).GetComponent<Image>().sprite = item.icon;
            }
        }
        itemScroll.horizontalNormalizedPosition = 0f;
    }
}
