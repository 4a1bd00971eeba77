using UnityEngine;
using System.Collections;
using Collections = System.Collections.Generic;

public class WidgetPool : SingletonMonoBehaviour<WidgetPool> {
    Collections::Dictionary<int, Collections::List<GameObject>> pooledGameObjects = new Collections::Dictionary<int, Collections::List<GameObject>>();

    public GameObject GetWidget(GameObject prefab, GameObject parent) {
        var instanceID = prefab.GetInstanceID();

        if (!pooledGameObjects.ContainsKey(instanceID)) {
            pooledGameObjects.Add(instanceID, new Collections::List<GameObject>());
        }

        var list = pooledGameObjects[instanceID];
        // A reused widget keeps its first parent. The parent argument is used only when a new
        // widget is created.
        // Only a released widget (itself inactive) is free; one under a hidden parent is still in use.
        foreach (var go in list) {
            if (!go.activeSelf) {
                go.SetActive(true);
                return go;
            }
        }
        var widget = NGUITools.AddChild(parent, prefab);
        list.Add(widget);
        return widget;
    }

    public void ReleaseWidget(GameObject go, float sec) {
        // Zero deactivates at once. Any other value waits that many seconds first.
        if (sec == 0.0f) {
            go.SetActive(false);
            return;
        }
        // The delay runs on the pool, so it stops if the pool is disabled or destroyed.
        StartCoroutine(DelayRelease(go, sec));
    }

    IEnumerator DelayRelease(GameObject go, float sec) {
        yield return new WaitForSeconds(sec);
        go.SetActive(false);
    }
}
