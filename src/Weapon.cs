/*
 * Serializable record for one weapon. It holds names, type, animator controller, icon and damage
 * data, plus its scale, rotation, left and right offsets, option list, buy cost and level
 * condition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Weapon
{
    public string name;
    public string skinName;
    public string prefix;
    public WeaponType type;
    public RuntimeAnimatorController controller;
    public Sprite icon;
    public DamageData damageData;
    public int index;
    public int star;
    public float scaler;
    public float rotate;
    public bool isTwoWeapon;
    public string information;
    public List<int> options;
    public int optionLevel;
    public int buyCost;
    public int levelCondition;

    public Vector2 rightPos;
    public Vector2 leftPos;
}
