/*
 * Asset with separate sprite lists for weapons, rings, helmets, armor and boots, plus a list of
 * items. Each item has an index, name, icon, star count, type and unlock condition. It also has
 * integer lists for upgrade cost, crit rate, crit damage, health and attack.
 */
using System.Collections.Generic;
using UnityEngine;



[CreateAssetMenu(fileName = "Item Data", menuName = "Data/Item/Item")]
public class ItemData : ScriptableObject
{
    public List<Sprite> weaponIcons;
    public List<Sprite> ringIcons;
    public List<Sprite> helmetIcons;
    public List<Sprite> armorIcons;
    public List<Sprite> bootIcons;
    public List<Item> data;
}

[System.Serializable]
public class Item
{
    public int index;
    public string itemName;
    public Sprite icon;
    public int star;
    public List<int> upgradeCost;
    public ItemType type;
    public int conditionUnlock;

    public List<int> upgradeCritRate;
    public List<int> upgradeCritDamage;
    public List<int> upgradeHealth;
    public List<int> upgradeAttack;
}
