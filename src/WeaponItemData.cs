/*
 * Asset holding weapon sprites and a list of weapons. Each weapon has a name, index, icon and buy
 * cost, plus integer lists upgradeDamage and upgradeCost.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Weapon Data", menuName = "Data/Item/Weapon")]
public class WeaponItemData : ScriptableObject
{
    public List<Sprite> icons;
    public List<WeaponInfor> data;
}

[System.Serializable]
public class WeaponInfor
{
    public string name;
    public int index;
    public Sprite icon;
    public int buyCost;

    public List<int> upgradeDamage;
    public List<int> upgradeCost;

}
