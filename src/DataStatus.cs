/// <summary>
/// Serializable save records for a skin's unlock state and for an owned item's identity, type and
/// upgrade level.
/// </summary>
[System.Serializable]
public class SkinInfor
{
    public int skinIndex;
    public EquipmentState state;
}

[System.Serializable]
public class ItemInfor
{
    public int id;
    public int index;
    public EquipmentState state;
    public int upgradeCount;
    public ItemType itemType;
}
