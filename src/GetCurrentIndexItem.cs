/*
 * Tracks which numbered entry of a shop list sits under a fixed pointer and shows that entry's
 * details. When the list moves, ChangeValue raycasts the UI at the pointer's position and reads
 * the hit object's name as the index. When the index changes, it asks ShopManager to show that
 * skin or item and whether the player's campaign progress unlocks it.
 */
using UnityEngine.Events;
using UnityEngine;

public class GetCurrentIndexItem : MonoBehaviour
{
    public UnityEngine.UI.GraphicRaycaster m_Raycaster;
    public UnityEngine.EventSystems.PointerEventData m_PointerEventData;
    public UnityEngine.EventSystems.EventSystem m_EventSystem;
    public Transform pointer;
    public int index;
    public ShopTabType type;
    public UnityEngine.UI.Text inforText;
    private void OnEnable()
    {
        ShowInfor(index);
    }

    private void Update()
    {
    }

    public void ChangeValue(Vector2 value)
    {
        m_PointerEventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        m_PointerEventData.position = pointer.position;
        System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        m_Raycaster.Raycast(m_PointerEventData, results);
        foreach (UnityEngine.EventSystems.RaycastResult result in results)
        {
            // Every hit object's name must be a plain integer, or int.Parse throws. When several
            // objects are hit, each change is shown in turn and the last one wins.
            int indexCurrent = int.Parse(result.gameObject.name);
            if (indexCurrent != index)
            {
                index = indexCurrent;
                ShowInfor(index);
            }
        }
    }

    private void ShowInfor(int index)
    {
        int maxLevel = GameManager.ins.GetMaxCampaignLevelPass();
        if (type == ShopTabType.Skin)
        {
            // The entry counts as unlocked when the max pass is at least condition - 1. A
            // condition of 5 needs level index 4 passed; a condition of 0 gives -1, which is true
            // even before any pass.
            ShopManager.ins.ShowSkinInfor(index, maxLevel >= (GameManager.ins.weaponData.weaponDatas[index].levelCondition - 1));
        }
        else
        {
            Item item = GameManager.ins.itemData.data[index];
            ShopManager.ins.ShowItemInfor(item.type, item.index, maxLevel >= (item.conditionUnlock - 1));
        }
    }
}
