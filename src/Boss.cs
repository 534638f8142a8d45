/*
 * Builds a boss for a numbered level. Config reads the level's JSON from Resources, fills a fresh
 * EnemyData, starts the level's arena environment and rolls random option bonuses. It then swaps
 * in the Spine skeleton, skin and weapon animator, and calls SetUpData last. SetUpData turns data
 * into the entity's combat stats and resets the boss health bar, so it needs data filled first.
 * Dead also stops the environment that Config started.
 */
using System;
using DemoObserver;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class Boss : Entity
{
    public EnemyData data;
    public WeaponData weaponData;
    public ShortATAI ai;
    private float percent = 1f;

    public void SetUpData()
    {
        anim.animator.SetTrigger("IsIdle");
        // Each stat is its base value scaled by one rolled option, so health 1000 with options[1]
        // = 0.2 gives maxHealth 1200.
        maxHealth = data.health * (1 + data.options[1]);
        damage = data.damage * (1 + data.options[4]);
        critDamage = data.critDamage * (1 + data.options[2]);
        critRate = data.critRate * (1 + data.options[3]);
        // percent is the starting fraction of health: maxHealth 1200 with percent 0.5 starts the
        // boss at 600, and the bar below is drawn at the same fraction.
        curHealth = maxHealth * percent;

        headDamagePlus = data.options[5];
        legDamagePlus = data.options[6];
        handDamagePlus = data.options[7];
        bodyDamagePlus = data.options[8];

        headDamageAbate = data.options[9];
        legDamageAbate = data.options[10];
        handDamageAbate = data.options[11];
        bodyDamageAbate = data.options[12];

        oneWeaponPlus = data.options[13];
        twoWeaponPlus = data.options[14];
        addCoinInWin = data.options[15];

        healthInfor.maxHealth = maxHealth;
        healthInfor.curHealth = curHealth;

        //Defaults
        anim.skillState.SetDefaults();

        anim.ChangeEvent();
        OnPlayManager.ins.SetDefaultBossHealthBar(percent);
    }

    public void Config(int levelIndex, bool isNext = false, float percent = 1f)
    {
        LevelInfor infor = null;

        // Resource names are one-based, so levelIndex 0 loads BossLevel/Level1.
        infor = JsonUtility.FromJson<LevelInfor>(Resources.Load<TextAsset>("BossLevel/Level" + (levelIndex + 1)).text);

        ShowBossUI.ins.coinPrize = infor.coinPrize;
        data = ScriptableObject.CreateInstance<EnemyData>();
        data.health = infor.health;
        this.percent = percent;
        // Level damage is raised by a fixed 1.4 before SetUpData applies options[4] on top of it.
        data.damage = infor.damage * 1.4f;
        data.critRate = infor.critRate;
        data.critDamage = infor.critDamage;

        EnvironmentController.ins.SetEnvironment(infor.environment, infor.enviLevel);

        var options = infor.options;
        var optionLevelsType1 = GameManager.ins.config.optionData.optionLevelsType1;
        var optionLevelsType2 = GameManager.ins.config.optionData.optionLevelsType2;

        if (options.Count != 0)
        {
            for (int i = 0; i < options.Count; i++)
            {
                // Each entry is an id into optionInfors, which picks the data.options slot and the
                // level table. The value is rolled between min and max of row infor.optionLevel,
                // so loading the same level twice can give different stats.
                var curOptionInfor = GameManager.ins.config.optionData.optionInfors[options[i]];

                if (curOptionInfor.isType1)
                {
                    var tempOptionLevel = optionLevelsType1;
                    data.options[curOptionInfor.optionIndex] = Random.Range(tempOptionLevel[infor.optionLevel].min, tempOptionLevel[infor.optionLevel].max);
                }
                else
                {
                    var tempOptionLevel = optionLevelsType2;
                    data.options[curOptionInfor.optionIndex] = Random.Range(tempOptionLevel[infor.optionLevel].min, tempOptionLevel[infor.optionLevel].max);
                }
            }
        }


        anim.skeleAnim.ClearState();
        // The old state is cleared before the skeleton asset changes, and Initialize(true)
        // rebuilds the skeleton so SetSkin below acts on the new one.
        anim.skeleAnim.skeletonDataAsset = GameManager.ins.config.enemySkins[infor.skeletonIndex].skeleton;
        anim.skeleAnim.Initialize(true);

        anim.skeleAnim.skeleton.SetSkin(infor.skinName);
        anim.skeleAnim.skeleton.SetSlotsToSetupPose();

        // The entry whose skinName matches the level's skin supplies the animator, hit data, hit
        // points, AI type and audio for this boss.
        var weaponData = this.weaponData.weaponDatas.Find((s) => s.skinName == infor.skinName);
        anim.animator.runtimeAnimatorController = weaponData.controller;
        anim.damageData = weaponData.damageData;
        anim.prefix = weaponData.prefix;
        anim.SetUpHitPoint(weaponData.rightPos, weaponData.leftPos);
        ai.ChangeType(weaponData.type);
        anim.ChangeAudioType(weaponData.prefix);

        // Runs last so the IsIdle trigger reaches the new animator controller and the stats use
        // the options just rolled.
        SetUpData();
    }

    public override void Dead()
    {
        // base.Dead runs first; then the hazard object is destroyed and every environment flag is
        // cleared so the next fight starts without them.
        base.Dead();
        //End envi
        EnvironmentController.ins.StopEnvironment();
    }
}
