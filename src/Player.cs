/*
 * Builds the player's combat stats for a fight. SetUpData starts from the shared base data and
 * gathers bonuses into a fresh PlayerData: rolled options from the equipped weapon skin and
 * upgrade values from the equipped weapon, armor, helmet, ring and boots. It then applies the
 * skin's Spine skin and animator, sets the Entity stats and resets the HUD bars. The other methods
 * change health or damage during play: a 10% heal, environment damage taken as a fraction of max
 * health, and a damage cut measured against the damage set at setup.
 */
using System;
using DemoObserver;
using UnityEngine;
using Random = UnityEngine.Random;

public class Player : Entity
{
    /// <summary>
    /// Points at the config's shared base data; this code only reads it.
    /// </summary>
    private PlayerData data;
    public WeaponData skins;
    private PlayerData addData;
    /// <summary>
    /// The damage set by SetUpData, kept so AbateDamage and ResumeDamage always work from the
    /// unreduced value.
    /// </summary>
    private float maxDamage;

    public void SetUpData()
    {
        data = GameManager.ins.config.basePlayerData;
        // Rebuilt on each call, so bonuses never carry over from the previous fight.
        addData = new PlayerData();
        var curWeaponSkinIndex = GameManager.ins.GetSkinIndex();
        var curWeaponIndex = GameManager.ins.GetWeaponIndex();
        var curArmorIndex = GameManager.ins.GetArmorIndex();
        var curHelmetIndex = GameManager.ins.GetHelmetIndex();
        var curRingIndex = GameManager.ins.GetRingIndex();
        var curBootIndex = GameManager.ins.GetBootIndex();
        var itemData = GameManager.ins.itemData;

        var weaponSkin = skins.weaponDatas[curWeaponSkinIndex];
        var options = weaponSkin.options;
        var optionLevelsType1 = GameManager.ins.config.optionData.optionLevelsType1;
        var optionLevelsType2 = GameManager.ins.config.optionData.optionLevelsType2;
        // Each option id picks an addData.options slot and a level table. The value is rolled
        // between min and max of the skin's optionLevel row, so options are rerolled every time
        // SetUpData runs.
        if (options.Count != 0)
        {
            for (int i = 0; i < options.Count; i++)
            {
                var curOptionInfor = GameManager.ins.config.optionData.optionInfors[options[i]];

                if (curOptionInfor.isType1)
                {
                    var tempOptionLevel = optionLevelsType1;
                    addData.options[curOptionInfor.optionIndex] = Random.Range(tempOptionLevel[weaponSkin.optionLevel].min, tempOptionLevel[weaponSkin.optionLevel].max);
                }
                else
                {
                    var tempOptionLevel = optionLevelsType2;
                    Debug.Log(data.options.Count + "  " + curOptionInfor.optionIndex + "  " + tempOptionLevel.Count);
                    addData.options[curOptionInfor.optionIndex] = Random.Range(tempOptionLevel[weaponSkin.optionLevel].min, tempOptionLevel[weaponSkin.optionLevel].max);
                }
            }
        }
        //Weapon
        if (curWeaponIndex != -1)
        {
            // -1 means an empty slot. Otherwise the id must exist in itemInfors and upgradeCount
            // must be at least 1, since every upgrade table is read at upgradeCount - 1 (count 1
            // reads entry 0).
            var curWeapon = GameManager.ins.itemInfors.Find((s) => s.id == curWeaponIndex);
            var itemData2 = itemData.data[curWeapon.index];
            addData.damage += itemData2.upgradeAttack[curWeapon.upgradeCount - 1];
        }
        //Armor
        if (curArmorIndex != -1)
        {
            var curWeapon = GameManager.ins.itemInfors.Find((s) => s.id == curArmorIndex);
            var itemData2 = itemData.data[curWeapon.index];
            addData.health += itemData2.upgradeHealth[curWeapon.upgradeCount - 1];
        }
        //Helmet
        if (curHelmetIndex != -1)
        {
            var curWeapon = GameManager.ins.itemInfors.Find((s) => s.id == curHelmetIndex);
            var itemData2 = itemData.data[curWeapon.index];
            addData.health += itemData2.upgradeHealth[curWeapon.upgradeCount - 1];
        }
        //Ring
        if (curRingIndex != -1)
        {
            var curWeapon = GameManager.ins.itemInfors.Find((s) => s.id == curRingIndex);
            var itemData2 = itemData.data[curWeapon.index];
            addData.critRate += itemData2.upgradeCritRate[curWeapon.upgradeCount - 1];
            addData.critDamage += itemData2.upgradeCritDamage[curWeapon.upgradeCount - 1];
        }
        //Boot
        if (curBootIndex != -1)
        {
            var curWeapon = GameManager.ins.itemInfors.Find((s) => s.id == curBootIndex);
            var itemData2 = itemData.data[curWeapon.index];
            addData.health += itemData2.upgradeHealth[curWeapon.upgradeCount - 1];
        }

        // State is cleared before the skin changes, and slots are reset to setup pose so they show
        // the new skin's attachments.
        anim.skeleAnim.ClearState();
        anim.skeleAnim.skeleton.SetSkin(weaponSkin.skinName);
        anim.skeleAnim.skeleton.SetSlotsToSetupPose();
        anim.animator.runtimeAnimatorController = weaponSkin.controller;
        anim.damageData = weaponSkin.damageData;
        anim.prefix = weaponSkin.prefix;
        anim.ChangeAudioType(weaponSkin.prefix);
        // Set after the controller swap so the trigger goes to the new controller.
        anim.animator.SetTrigger("IsIdle");
        // Example: base health 1000 plus 300 from armor, helmet and boots, with options[1] = 0.1,
        // gives 1300 * 1.1 = 1430.
        maxHealth = (data.health + addData.health) * (1 + addData.options[1]);
        damage = (data.damage + addData.damage) * (1 + addData.options[4]);

        // Item crit values are in percentage points: base critRate 0.1 with a ring giving 5
        // becomes 0.1 + 0.05 = 0.15 before options[3] scales it.
        critDamage = (data.critDamage + addData.critDamage / 100) * (1 + addData.options[2]);
        critRate = (data.critRate + addData.critRate / 100) * (1 + addData.options[3]);
        // Every fight starts at full health.
        curHealth = maxHealth;

        headDamagePlus = addData.options[5];
        legDamagePlus = addData.options[6];
        handDamagePlus = addData.options[7];
        bodyDamagePlus = addData.options[8];

        headDamageAbate = addData.options[9];
        legDamageAbate = addData.options[10];
        handDamageAbate = addData.options[11];
        bodyDamageAbate = addData.options[12];

        oneWeaponPlus = addData.options[13];
        twoWeaponPlus = addData.options[14];
        addCoinInWin = addData.options[15];
        healthInfor.maxHealth = maxHealth;
        healthInfor.curHealth = curHealth;
        maxDamage = damage;

        anim.skillState.SetDefaults();

        anim.ChangeEvent();

        anim.SetUpHitPoint(weaponSkin.rightPos, weaponSkin.leftPos);


        // Resets both HUD bars to full and clears the HUD's win and lose flags for the new fight.
        OnPlayManager.ins.SetDefaultHealthBar();
    }


    public void AddHealthAfterSurvival()
    {
        // Example: max 1000 and current 950 heal to 1050, which is capped to 1000; posting the
        // event animates the player bar.
        curHealth += maxHealth * 0.1f;
        if (curHealth > maxHealth)
        {
            curHealth = maxHealth;
        }

        healthInfor.curHealth = curHealth;
        this.PostEvent(EventID.OnUpdateHealth, healthInfor);
    }


    public void TakenDamageFromEnvironment(float x)
    {
        // Nothing happens once health is 0 or below, so this path calls Dead once per death;
        // isFreeDamage skips the hit entirely.
        if (curHealth > 0)
        {
            if (!anim.skillState.isFreeDamage)
            {
                // x is a fraction of max health, so 0.05 with max 2000 removes 100. This local is
                // only the hit size; the entity's damage stat is untouched.
                var damage = x * maxHealth;
                curHealth -= damage;
                healthInfor.curHealth = curHealth;
                this.PostEvent(EventID.OnUpdateHealth, healthInfor);

                if (curHealth <= 0)
                {
                    Dead();
                }
            }
        }
    }

    public void AbateDamage(float x)
    {
        // The cut always starts from maxDamage, so calling AbateDamage(0.3) twice still leaves
        // 70%, not 49%.
        damage = maxDamage * (1 - x);
    }

    public void ResumeDamage()
    {
        damage = maxDamage;
    }
}
