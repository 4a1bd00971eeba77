/*
 * Reuses inactive instances of each prefab, keeping one list per prefab keyed by its instance ID.
 * GetGameObject hands out an inactive pooled copy, moved and reactivated, or instantiates a new
 * one under the pool, and ReleaseGameObject returns an object by reparenting it to the pool and
 * deactivating it.
 */
using UnityEngine;
using Collections = System.Collections.Generic;
using Linq = System.Linq.Enumerable;
using Coroutine = System.Collections.IEnumerator;

public class ObjectPool : SingletonMonoBehaviour<ObjectPool> {
    Collections::Dictionary<int, Collections::List<GameObject>> pooledGameObjects = new Collections::Dictionary<int, Collections::List<GameObject>>();

    public GameObject GetGameObject(GameObject prefab, Vector2 position, Quaternion rotation) {
        var instanceID = prefab.GetInstanceID();

        if (!pooledGameObjects.ContainsKey(instanceID)) {
            pooledGameObjects.Add(instanceID, new Collections::List<GameObject>());
        }

        var list = pooledGameObjects[instanceID];
        GameObject go;
        for (var i = 0; i < list.Count; i++) {
            go = list[i];
            // activeInHierarchy is also false when an ancestor is inactive, so an object under a
            // hidden parent counts as free.
            if (!go.activeInHierarchy) {
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
                return go;
            }
        }

        // With no free instance, a new one is parented to the pool and added, so each list only
        // grows.
        go = Instantiate(prefab, position, rotation) as GameObject;
        go.transform.parent = transform;
        list.Add(go);
        return go;
    }

    public void ReleaseGameObject(GameObject go) {
        go.transform.parent = transform;
        go.SetActive(false);
    }
}
