/*
 * Asset holding one integer list, made from the Data/Level/Stage menu.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Stage",menuName = "Data/Level/Stage")]
public class StageData : ScriptableObject
{
    public List<int> list;
}
