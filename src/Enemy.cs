/*
 * Builds an enemy for a level. Config reads that level's JSON from Resources according to the
 * mode, fills a new EnemyData and rolls random bonus options. It then swaps the Spine skeleton and
 * skin, picks the weapon entry with the same skin name, and calls SetUpData to turn the data into
 * live stats and reset the health bar.
 */
using Spine.Unity;
using UnityEngine;

public class Enemy : Entity
{
	public EnemyData data;
	public WeaponData weaponData;
	public ShortATAI ai;

	public  void SetUpData()
	{
        anim.animator.SetTrigger("IsIdle");
		// Options 1 to 4 are fractional bonuses on base stats, e.g. health 100 with options[1] =
		// 0.25 gives maxHealth 125; options 5 to 15 are copied as raw values.
		maxHealth = data.health * (1f + data.options[1]);
		damage = data.damage * (1f + data.options[4]);
		critDamage = data.critDamage * (1f + data.options[2]);
		critRate = data.critRate * (1f + data.options[3]);
		curHealth = maxHealth;
		headDamagePlus= data.options[5];
		legDamagePlus= data.options[6];
		handDamagePlus= data.options[7];
		bodyDamagePlus= data.options[8];
		headDamageAbate= data.options[9];
		legDamageAbate= data.options[10];
		handDamageAbate= data.options[11];
		bodyDamageAbate= data.options[12];
		oneWeaponPlus= data.options[13];
		twoWeaponPlus= data.options[14];
		addCoinInWin= data.options[15];
		healthInfor.maxHealth = maxHealth;
		healthInfor.curHealth = curHealth;
		anim.skillState.SetDefaults();
		anim.ChangeEvent();
        OnPlayManager.ins.SetDefaultEnemyHealthBar();
	}

	public void Config(int levelIndex, GameMode mode)
	{
		LevelInfor levelInfor = null;
		Debug.Log(levelIndex);
		switch (mode)
		{
		case GameMode.Campaign:
			// Resource names are one-based, so levelIndex 0 loads CampaignLevel/Level1.
			Debug.Log(Resources.Load<TextAsset>("CampaignLevel/Level" + (levelIndex + 1)).text);
			levelInfor = JsonUtility.FromJson<LevelInfor>(Resources.Load<TextAsset>("CampaignLevel/Level" + (levelIndex + 1)).text);
			// Campaign replaces the coin total with this level's prize, while Survival adds to it
			// so prizes build up across waves; boss levels leave it unchanged.
			GameController.ins.coinGetInLevel = levelInfor.coinPrize;
			break;
		case GameMode.Survival:
			levelInfor = JsonUtility.FromJson<LevelInfor>(Resources.Load<TextAsset>("SurvivalLevel/Level" + (levelIndex + 1)).text);
			GameController.ins.coinGetInLevel += levelInfor.coinPrize;
			break;
		case GameMode.BossMode:
			levelInfor = JsonUtility.FromJson<LevelInfor>(Resources.Load<TextAsset>("BossLevel/Level" + (levelIndex + 1)).text);
			break;
		default:
			throw new System.ArgumentOutOfRangeException(nameof(mode), mode, null);
		}
		data = ScriptableObject.CreateInstance<EnemyData>();
		data.health = levelInfor.health;
		data.damage = levelInfor.damage*1.4f;
		data.critRate = levelInfor.critRate;
		data.critDamage = levelInfor.critDamage;
		var optionIndex = levelInfor.options;
		var optionType1 = GameManager.ins.config.optionData.optionLevelsType1;
		var optionType2 = GameManager.ins.config.optionData.optionLevelsType2;
		if (optionIndex.Count != 0)
		{
			// Each listed option looks up its slot and whether it uses the type 1 or type 2 range
			// table. The table row is chosen by optionLevel, and a random value between that row's
			// min and max goes into the slot, so a slot listed twice keeps the last roll.
			for (int i = 0; i < optionIndex.Count; i++)
			{
				var optionInfor = GameManager.ins.config.optionData.optionInfors[optionIndex[i]];
				if (optionInfor.isType1)
				{
					var op1 = optionType1[levelInfor.optionLevel];
					data.options[optionInfor.optionIndex] = Random.Range(op1.min, op1.max);
				}
				else
				{
					var op2 = optionType2[levelInfor.optionLevel];
					data.options[optionInfor.optionIndex] = Random.Range(op2.min, op2.max);
				}
			}
		}
		// Clearing the state and reinitializing with overwrite lets the skeleton data asset be
		// swapped on a reused object before the new skin is applied.
		anim.skeleAnim.ClearState();
		anim.skeleAnim.skeletonDataAsset = GameManager.ins.config.enemySkins[levelInfor.skeletonIndex].skeleton;
		anim.skeleAnim.Initialize(true);
		anim.skeleAnim.skeleton.SetSkin(levelInfor.skinName);
		anim.skeleAnim.skeleton.SetSlotsToSetupPose();
		// One skin name selects both the Spine skin and the weapon entry that supplies the
		// animator controller, damage data, hit points, audio and AI type.
		var weapondata = weaponData.weaponDatas.Find((Weapon s) => s.skinName == levelInfor.skinName);
		anim.animator.runtimeAnimatorController = weapondata.controller;
		anim.damageData = weapondata.damageData;
		anim.prefix = weapondata.prefix;
		anim.SetUpHitPoint(weapondata.rightPos, weapondata.leftPos);
		anim.ChangeAudioType(weapondata.prefix);
		ai.ChangeType(weapondata.type);
		// Runs last because it reads the data built above.
		SetUpData();
	}
}
