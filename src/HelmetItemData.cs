/*
 * Asset holding helmet sprites and a list of helmets. Each helmet has a name, index, icon and buy
 * cost, plus integer lists upgradeHealth and upgradeCost.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Helmet Data", menuName = "Data/Item/Helmet")]
public class HelmetItemData : ScriptableObject
{
    public List<Sprite> icons;
    public List<HelmetInfor> data;
}

[System.Serializable]
public class HelmetInfor
{
    public string name;
    public int index;
    public Sprite icon;

    public float buyCost;
    public List<int> upgradeHealth;
    public List<int> upgradeCost;
}
