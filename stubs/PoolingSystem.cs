// Stand-in for the asset-store pooling plug-in (PoolingSystem, InstantiateAPS, DestroyAPS): only the
// calls the game makes. Each item's prefab waits in the scene inactive; the pool hands out copies of
// it, and an inactive copy is a free one.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kind of pooled object: its prefab, asked for by name, and the copies made of it.
/// </summary>
[Serializable]
public class PoolingItem
{
	public GameObject prefab;
	internal List<GameObject> copies = new List<GameObject>();
}

public class PoolingSystem : MonoBehaviour
{
	public PoolingItem[] poolingItems;

	/// <summary>
	/// Places, activates and returns a free copy of the item whose prefab is named itemName, made
	/// anew when every copy is in use; an unknown name is logged and gives null.
	/// </summary>
	public GameObject InstantiateAPS(string itemName, Vector3 position, Quaternion rotation)
	{
		foreach (PoolingItem item in poolingItems)
		{
			if (item.prefab == null || item.prefab.name != itemName)
			{
				continue;
			}
			item.copies.RemoveAll(copy => copy == null);
			GameObject obj = item.copies.Find(copy => !copy.activeSelf);
			if (obj == null)
			{
				obj = (GameObject)Instantiate(item.prefab);
				item.copies.Add(obj);
			}
			obj.transform.position = position;
			obj.transform.rotation = rotation;
			obj.SetActive(true);
			return obj;
		}
		Debug.Log("PoolingSystem " + name + ": no item named " + itemName);
		return null;
	}
}

public static class PoolingSystemExtensions
{
	/// <summary>
	/// Puts a pooled object back in its pool by deactivating it.
	/// </summary>
	public static void DestroyAPS(this GameObject obj)
	{
		obj.SetActive(false);
	}
}
