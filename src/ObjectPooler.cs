using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes every pooled object at Awake, inactive, and hands out unused ones by pool tag. It lasts
/// across scene loads.
/// </summary>
public class ObjectPooler : MonoBehaviour {
	public static ObjectPooler instance;

	public List<ObjectPoolItem> itemsToPool;

	Dictionary<string, List<GameObject>> pooledObjects = new Dictionary<string, List<GameObject>> ();

	void Awake () {
		if (!instance) {
			instance = this;
		} else {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);

		foreach (ObjectPoolItem item in itemsToPool) {
			pooledObjects[item.tag] = new List<GameObject> ();
			for (int i = 0; i < item.amountToPool; i++) {
				addNewObject (item);
			}
		}
	}

	GameObject addNewObject (ObjectPoolItem item) {
		GameObject obj = Instantiate (item.objectToPool);
		obj.SetActive (false);
		obj.transform.SetParent (transform);
		pooledObjects[item.tag].Add (obj);
		return obj;
	}

	/// <summary>
	/// An unused object of the pool, still inactive. A full pool grows only when its item allows
	/// it; otherwise the result is null.
	/// </summary>
	public GameObject GetPooledObjectSimple (string tag) {
		foreach (GameObject obj in pooledObjects[tag]) {
			// Objects moved under another scene's parent die with it and are skipped.
			if (obj != null && !obj.activeSelf) {
				return obj;
			}
		}
		foreach (ObjectPoolItem item in itemsToPool) {
			if (item.tag == tag && item.shouldExpand) {
				return addNewObject (item);
			}
		}
		return null;
	}

	public GameObject GetPooledObjectModified (string tag, Vector3 position, Vector3 rotation) {
		GameObject obj = GetPooledObjectSimple (tag);
		if (obj == null) return null;
		obj.transform.position = position;
		obj.transform.rotation = Quaternion.Euler (rotation);
		obj.SetActive (true);
		return obj;
	}

	[System.Serializable]
	public class ObjectPoolItem {
		public string tag;
		public GameObject objectToPool;
		public int amountToPool;
		public bool shouldExpand;
	}
}
