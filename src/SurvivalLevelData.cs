/*
 * ScriptableObject type with no fields and no asset menu entry.
 */
using UnityEngine;

public class SurvivalLevelData : ScriptableObject
{

}
