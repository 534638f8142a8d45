/*
 * EffectPooler.GetObject keeps one list per EffectType, filled on first request. It returns the
 * first inactive instance after switching it back on, or else instantiates that type's prefab from
 * pools under the pooler and adds it to the list. The static ins is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out hit and slash effects, reusing those that have switched themselves off.
/// </summary>
public class EffectPooler : MonoBehaviour
{
    public static EffectPooler ins;
    public List<EffectPool> pools;
    private Dictionary<EffectType, List<GameObject>> poolers = new Dictionary<EffectType, List<GameObject>>();

    private void Awake()
    {
        ins = this;
    }

    public GameObject GetObject(EffectType type)
    {
        if (!poolers.ContainsKey(type))
        {
            poolers.Add(type, new List<GameObject>());
        }
        foreach (GameObject item in poolers[type])
        {
            // Null entries are skipped, so a pooled object that was destroyed is passed over
            // rather than reused.
            if (item != null && !item.activeInHierarchy)
            {
                item.SetActive(true);
                return item;
            }
        }
        GameObject gameObject = Instantiate(pools.Find(s => s.type == type).prefab, transform);
        poolers[type].Add(gameObject);
        return gameObject;
    }
}
