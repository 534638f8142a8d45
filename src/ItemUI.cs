/*
 * Fills a weapon slot in the UI, showing either a pair of icons or a single icon depending on the
 * weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class ItemUI : MonoBehaviour
{
    public int index;
    public Image icon1;
    public Image icon2;
    public Image singleIcon;
   
   	private Weapon curWeapon;
    public void SetUp(Weapon weapon, int index)
    {
        this.index = index;
        curWeapon = weapon;
        // All three images get the weapon's sprite, and only their visibility changes. Two-weapon
        // items show icon1 and icon2, other items show singleIcon.
        icon1.gameObject.SetActive(weapon.isTwoWeapon);
        icon2.gameObject.SetActive(weapon.isTwoWeapon);
        singleIcon.gameObject.SetActive(!weapon.isTwoWeapon);
        icon1.sprite = weapon.icon;
        icon2.sprite = weapon.icon;
        singleIcon.sprite = weapon.icon;
    }

}
