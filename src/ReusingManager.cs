using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool: Spawn reuses an inactive instance of a prefab or makes a new one, Despawn puts an
/// instance back for reuse. A scene load brings new prefabs, so new pools.
/// </summary>
public static class ReusingManager {
	// instances made by Spawn, by their prefab
	private static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	// every instance made by Spawn
	private static HashSet<GameObject> spawned = new HashSet<GameObject>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
		List<GameObject> pool;
		if (pools.TryGetValue(prefab, out pool)) {
			for (int i = 0; i < pool.Count; i++) {
				GameObject instance = pool[i];
				if (!instance.activeSelf) {
					// Placed before it is activated, so its OnEnable sees where it is.
					instance.transform.position = position;
					instance.transform.rotation = rotation;
					instance.SetActive(true);
					return instance;
				}
			}
		}

		GameObject newInstance = Object.Instantiate(prefab, position, rotation);

		// Looked up again: the new instance's OnEnable may have spawned things of its own.
		if (!pools.TryGetValue(prefab, out pool)) {
			pool = new List<GameObject>();
			pools[prefab] = pool;
		}
		pool.Add(newInstance);
		spawned.Add(newInstance);
		return newInstance;
	}

	public static void Despawn(GameObject obj) {
		if (obj == null) {
			return;
		}

		obj.SetActive(false);

		// An object not made by Spawn is only deactivated.
		if (spawned.Contains(obj)) {
			// Detached, so a parent waiting for its children to leave (CubeBlockController) sees
			// them go.
			obj.transform.SetParent(null);
		}
	}
}
