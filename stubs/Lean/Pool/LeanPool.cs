// Replacement for Lean Pool's LeanPool (written from the game's calls): reuses despawned clones of each prefab.
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Lean.Pool {
    public static class LeanPool {
        static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();
        static readonly Dictionary<GameObject, List<GameObject>> _despawned = new Dictionary<GameObject, List<GameObject>>();

        static List<GameObject> Despawned(GameObject prefab) {
            if (!_despawned.TryGetValue(prefab, out var list)) _despawned[prefab] = list = new List<GameObject>();
            list.RemoveAll(c => c == null);
            return list;
        }

        public static GameObject Spawn(GameObject prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity);

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null) {
            var free = Despawned(prefab);
            GameObject clone;
            if (free.Count > 0) {
                clone = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
            } else {
                clone = UnityEngine.Object.Instantiate(prefab);
                _prefabOf[clone] = prefab;
            }
            clone.transform.SetParent(parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(true);
            return clone;
        }

        public static void Despawn(GameObject clone, float delay = 0) {
            if (delay > 0) {
                Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ => { if (clone != null) Despawn(clone); });
                return;
            }
            clone.SetActive(false);
            if (_prefabOf.TryGetValue(clone, out var prefab) && !Despawned(prefab).Contains(clone)) Despawned(prefab).Add(clone);
        }
    }
}
