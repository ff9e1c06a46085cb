/*
 * A pool of inactive clones of a prefab. GetPooledObject hands out the first one not in use, or a
 * new one when the pool may grow, else null. The caller places and activates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler {

	Transform prefab;
	bool willGrow;
	List<Transform> pool = new List<Transform>();

	public ObjectPooler(Transform prefab, int amount, bool willGrow = true) {
		this.prefab = prefab;
		this.willGrow = willGrow;
		for (int i = 0; i < amount; i++)
			NewObject();
	}

	public Transform GetPooledObject() {
		foreach (Transform t in pool) {
			if (t != null && !t.gameObject.activeInHierarchy)
				return t;
		}
		return willGrow ? NewObject() : null;
	}

	Transform NewObject() {
		Transform t = Object.Instantiate(prefab);
		t.gameObject.SetActive(false);
		pool.Add(t);
		return t;
	}
}
