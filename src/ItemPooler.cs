/*
 * Hands out reusable GameObjects per PoolType. Each GetObject overload reactivates and returns the
 * first inactive, non-destroyed object in that type's list, or instantiates a new one from the
 * matching Pooler prefab and adds it to the list. Objects return to the pool by being deactivated,
 * one at a time by callers or all at once through SetInActiveall.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemPooler : MonoBehaviour
{
	public static ItemPooler ins;
	public List<Pooler> pools;
	public Dictionary<PoolType, List<GameObject>> poolers;

	public GameObject GetObject(PoolType type)
	{
		GameObject gameObject = null;
		if (!poolers.ContainsKey(type))
		{
			poolers.Add(type, new List<GameObject>());
			gameObject = Instantiate(GetPrefab(type));
			poolers[type].Add(gameObject);
			return gameObject;
		}
		foreach (GameObject item in poolers[type])
		{
			// Destroyed objects compare equal to null in Unity, so they are skipped instead of
			// reused.
			if (item != null && !item.activeInHierarchy)
			{
				item.SetActive(true);
				return item;
			}
		}
		gameObject = Instantiate(GetPrefab(type));
		poolers[type].Add(gameObject);
		return gameObject;
	}

	/// <summary>
	/// Same lookup, but it also reparents the object and moves it last among its siblings; only
	/// newly created objects get their scale reset to one, and reused ones keep their current
	/// scale.
	/// </summary>
	public GameObject GetObject(PoolType type, Transform parent)
	{
		GameObject gameObject = null;
		if (!poolers.ContainsKey(type))
		{
			poolers.Add(type, new List<GameObject>());
			gameObject = Instantiate(GetPrefab(type));
			gameObject.transform.SetParent(parent);
            gameObject.transform.localScale = Vector3.one;
			gameObject.transform.SetAsLastSibling();
			poolers[type].Add(gameObject);
			return gameObject;
		}
		foreach (GameObject item in poolers[type])
		{
			if (item != null && !item.activeInHierarchy)
			{
				item.transform.SetParent(parent);
				item.transform.SetAsLastSibling();
				item.SetActive(true);
				return item;
			}
		}
		gameObject = Instantiate(GetPrefab(type));
		gameObject.transform.SetParent(parent);
		gameObject.transform.SetAsLastSibling();
        gameObject.transform.localScale = Vector3.one;
		poolers[type].Add(gameObject);
		return gameObject;
	}

	/// <summary>
	/// Puts the object at the given sibling index instead of last, and does not reset scale.
	/// </summary>
	public GameObject GetObject(PoolType type, Transform parent, int index)
	{
		GameObject gameObject = null;
		if (!poolers.ContainsKey(type))
		{
			poolers.Add(type, new List<GameObject>());
			gameObject = UnityEngine.Object.Instantiate(GetPrefab(type));
			gameObject.transform.SetParent(parent);
			gameObject.transform.SetSiblingIndex(index);
			poolers[type].Add(gameObject);
			return gameObject;
		}
		foreach (GameObject item in poolers[type])
		{
			if (item != null && !item.activeInHierarchy)
			{
				item.transform.SetParent(parent);
				item.transform.SetSiblingIndex(index);
				item.SetActive(true);
				return item;
			}
		}
		gameObject = Instantiate(GetPrefab(type));
		gameObject.transform.SetParent(parent);
		gameObject.transform.SetSiblingIndex(index);
		poolers[type].Add(gameObject);
		return gameObject;
	}

	/// <summary>
	/// Returns the prefab of the first Pooler whose type matches, or null when none does, in which
	/// case Instantiate in GetObject throws.
	/// </summary>
	public GameObject GetPrefab(PoolType type)
	{
		foreach (Pooler pool in pools)
		{
			if (pool.type == type)
			{
				return pool.prefab;
			}
		}
		return null;
	}

	public void SetInActiveall(PoolType type)
	{
		if (poolers.ContainsKey(type))
		{
			List<GameObject> list = poolers[type];
			foreach (GameObject item in list)
			{
				if (item != null)
				{
					item.SetActive(false);
				}
			}
		}
	}
}
