/*
 * Asset, creatable from the editor's Data menu, holding the list of weapon skins.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon Skin Data", menuName = "Data/Weapon Skin")]
public class WeaponData : ScriptableObject
{
    public List<Weapon> weaponDatas;
}
