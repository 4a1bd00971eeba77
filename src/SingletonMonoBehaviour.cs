/*
 * Gives each subclass T one shared instance found lazily: first an existing T in the scene, then T
 * on a GameObject named after the type, otherwise a new GameObject of that name with T added.
 * SetParent lets a subclass file itself under a named parent object.
 */
using UnityEngine;
using Collections = System.Collections.Generic;
using Linq = System.Linq.Enumerable;
using Coroutine = System.Collections.IEnumerator;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour
  where T : MonoBehaviour
{
  private static T _instance;

  public static T Instance
  {
      get {
        if (_instance == null) {
          _instance = (T)FindObjectOfType(typeof(T));

          if (_instance == null) {
            string typeName = typeof(T).ToString();
            var go = GameObject.Find(typeName);

            if (go == null) {
              go = new GameObject();
              go.name = typeName;
              _instance = go.AddComponent<T>();
            }
            else {
              // If the named object lacks T, GetComponent gives null and Instance returns null.
              _instance = go.GetComponent<T>();
            }
          }
        }

        return _instance;
      }
  }

  public virtual void OnApplicationQuit()
  {
    // Clears the cached reference on quit so the next Instance call searches the scene again.
    _instance = null;
  }

  protected void SetParent(string parentGOName)
  {
    // A null name leaves the parent unchanged; otherwise a missing parent object is created with
    // that name.
    if (parentGOName != null) {
      var parentGO = GameObject.Find(parentGOName);
      if (parentGO == null) {
        parentGO = new GameObject();
        parentGO.name = parentGOName;
      }

      transform.parent = parentGO.transform;
    }
  }
}
