// Stand-in for the PoolManager pooling plug-in (PoolManager.Pools, SpawnPool; written from its callers in src/).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
	// Live pools by poolName (a SpawnPool registers itself when it wakes up).
	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

	internal static void ResetStatics() { Pools.Clear(); }
}

// Spawned instances are clones of their prefab, children of the pool. Despawn deactivates and keeps them;
// Spawn reuses a despawned clone of the same prefab. Count and [i] cover the spawned (in use) instances.
public class SpawnPool : MonoBehaviour {
	public string poolName = "";

	class Entry { public Transform prefab, inst; public int use; }
	readonly List<Entry> _spawned = new List<Entry>();
	readonly List<Entry> _despawned = new List<Entry>();

	string Key { get { return string.IsNullOrEmpty(poolName) ? gameObject.name : poolName; } }

	void Awake() {
		SpawnPool old;
		// A later copy of a kept pool (e.g. a duplicate manager destroying itself) does not take the name over.
		if (!PoolManager.Pools.TryGetValue(Key, out old) || !old) PoolManager.Pools[Key] = this;
	}

	void OnDestroy() {
		SpawnPool cur;
		if (PoolManager.Pools.TryGetValue(Key, out cur) && cur == (object)this) PoolManager.Pools.Remove(Key);
	}

	public int Count { get { _spawned.RemoveAll(i => !i.inst); return _spawned.Count; } }

	public Transform this[int index] { get { _spawned.RemoveAll(i => !i.inst); return _spawned[index].inst; } }

	public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) {
		_despawned.RemoveAll(i => !i.inst);
		Entry item = _despawned.Find(i => i.prefab == prefab);
		if (item != null) _despawned.Remove(item);
		else {
			var go = (GameObject)Object.Instantiate(prefab.gameObject);
			item = new Entry { prefab = prefab, inst = go.transform };
			go.name = prefab.name + (_spawned.Count + _despawned.Count + 1).ToString("000");
			item.inst.parent = transform;
		}
		item.use++;
		item.inst.position = position;
		item.inst.rotation = rotation;
		_spawned.Add(item);
		item.inst.gameObject.SetActive(true);
		return item.inst;
	}

	public void Despawn(Transform instance) {
		Entry item = _spawned.Find(i => i.inst == instance);
		if (item == null) { Debug.LogWarning("SpawnPool " + Key + ": " + (instance ? instance.name : "null") + " is not spawned here"); return; }
		_spawned.Remove(item);
		item.use++; // cancels a pending timed despawn
		_despawned.Add(item);
		instance.gameObject.SetActive(false);
	}

	public void Despawn(Transform instance, float seconds) {
		Entry item = _spawned.Find(i => i.inst == instance);
		if (item != null) StartCoroutine(DespawnLater(item, item.use, seconds));
	}

	IEnumerator DespawnLater(Entry item, int use, float seconds) {
		yield return new WaitForSeconds(seconds);
		if (item.use == use && item.inst && _spawned.Contains(item)) Despawn(item.inst);
	}
}
