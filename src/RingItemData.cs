/*
 * Asset holding ring sprites and a list of rings. Each ring has a name, index, icon and buy cost,
 * plus integer lists upgradeCritRate and upgradeCritDamage.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Ring Data", menuName = "Data/Item/Ring")]
public class RingItemData : ScriptableObject
{
    public List<Sprite> icons;
    public List<RingInfor> data;
}

[System.Serializable]
public class RingInfor
{
    public string name;
    public int index;
    public Sprite icon;
    public int buyCost;

    public List<int> upgradeCritRate;
    public List<int> upgradeCritDamage;

}
