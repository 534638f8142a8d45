using Spine.Unity;
using UnityEngine;

/// <summary>
/// The shop's preview fighter: shows a weapon skin and keeps its name.
/// </summary>
public class GraphicInventory : MonoBehaviour
{
    public SkeletonAnimation graphic;
    public WeaponData skinData;
    public string skinName;

    public void ChangeSkin(int index)
    {
        Weapon weapon = skinData.weaponDatas[index];
        graphic.skeleton.SetSkin(weapon.skinName);
        graphic.skeleton.SetSlotsToSetupPose();
        skinName = weapon.name;
    }
}
