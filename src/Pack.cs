/*
 * Contents of a purchasable pack: currencies, ad removal, and skin and equipment indices; a
 * skinIndex of -1 grants no skin or equipment.
 */
using UnityEngine;

[System.Serializable] ////This is necessary
public class Pack
{
    public int gemCount;
    public int coinCount;
    public bool isRemoveAds;
    public int skinIndex;
    public int weaponIndex;
    public int ringIndex;
    public int helmetIndex;
    public int armorIndex;
    public int bootIndex;
}
