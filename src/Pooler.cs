/*
 * Serializable pairing of a prefab with a PoolType so it can be set in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Pooler
{
    public GameObject prefab;
    public PoolType type;
}
