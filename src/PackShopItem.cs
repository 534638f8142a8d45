/*
 * Grants the contents of a store pack once an in-app purchase completes. Awake subscribes
 * BuyCompelete to the IAP button's completion event. A VIP pack only sets the two coefficients to
 * 2 and stores the purchase time. Other packs add coins and gems, refresh the UI, optionally
 * remove ads and, when a skin is set, unlock it and add five equipment items. All changes are
 * written back through GameManager.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PackShopItem : MonoBehaviour
{
    public Pack pack;
    public Button buyBtn;
    public IAPButton iapBtn;
    public bool isRemoveAdsBtn;
    public bool isVipPack;

    #region Setup btn
    private void OnEnable()
    {
        // Hides the remove-ads offer once ads can no longer be shown.
        if ( isRemoveAdsBtn && !ManagerAds.Ins.CanShowAds() )
        {
            buyBtn.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Editor helper in the component's context menu that fills iapBtn from a child; Awake needs it
    /// set.
    /// </summary>
    [ContextMenu("Add IAP")]
    void Add()
    {
        iapBtn = GetComponentInChildren<IAPButton>();
    }

    void Awake()
    {
        iapBtn.onPurchaseComplete.AddListener( ( Product product ) =>
        {
            BuyCompelete();
        } );
    }
    public void BuyCompelete()
    {
        var ins = GameManager.ins;
        if ( isVipPack )
        {
            GameManager.ins.HeSo = 2;
            GameManager.ins.heSo = 2;
            // Stored as a local-time string in the current culture's format.
            GameManager.ins.DayBuyVip = DateTime.Now.ToString();
            return;
        }
        Debug.Log("AAAAASDASd");
        // Each currency is read, increased, saved and pushed to the UI, in that order.
        int coin = ins.GetCoin();
        coin += pack.coinCount;
        ins.SetCoin( coin );
        UIManager.ins.ChangeCoin( coin );

        int gem = ins.GetGem();
        gem += pack.gemCount;
        ins.SetGem( gem );
        UIManager.ins.ChangeGem( gem );

        if ( pack.isRemoveAds )
        {
            ManagerAds.Ins.RemoveAds();
        }

        // A skinIndex of -1 means the pack carries no skin and no equipment.
        if(pack.skinIndex != -1)
        {
            var skinInfors = ins.GetSkinInfor();
            skinInfors[pack.skinIndex].state = EquipmentState.UnLock;
            ins.SetSkinInfor( skinInfors );

            var weaponInfors = ins.GetItemInfor();
            // The five items take the next consecutive IDs: with a max ID of 40 they get 41 to 45,
            // and 45 is stored as the new max so later grants skip them.
            int currendId = ins.GetMaxID();
            var weapon = new ItemInfor()
            {
                id = currendId + 1,
                itemType = ItemType.Weapon,
                state = EquipmentState.UnLock,
                index = pack.weaponIndex,
                upgradeCount = 1
            };
            var weapon2 = new ItemInfor()
            {
                id = currendId + 2,
                itemType = ItemType.Ring,
                state = EquipmentState.UnLock,
                index = pack.ringIndex,
                upgradeCount = 1
            };
            var weapon3 = new ItemInfor()
            {
                id = currendId + 3,
                itemType = ItemType.Helmet,
                state = EquipmentState.UnLock,
                index = pack.helmetIndex,
                upgradeCount = 1
            };
            var weapon4 = new ItemInfor()
            {
                id = currendId + 4,
                itemType = ItemType.Armor,
                state = EquipmentState.UnLock,
                index = pack.armorIndex,
                upgradeCount = 1
            };
            var weapon5 = new ItemInfor()
            {
                id = currendId + 5,
                itemType = ItemType.Boot,
                state = EquipmentState.UnLock,
                index = pack.bootIndex,
                upgradeCount = 1
            };
            ins.SetaMaxID( currendId + 5 );
            weaponInfors.Add( weapon );
            weaponInfors.Add( weapon2 );
            weaponInfors.Add( weapon3 );
            weaponInfors.Add( weapon4 );
            weaponInfors.Add( weapon5 );
            // The list is saved only after all five items are added.
            ins.SetItemInfor( weaponInfors );
        }
    }
    #endregion
}
