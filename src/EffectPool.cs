/*
 * Serializable pairing of an effect prefab with its EffectType, editable in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectPool 
{
   public  GameObject prefab;
   public  EffectType type;
}
