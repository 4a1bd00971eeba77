/*
 * Keeps textures keyed by URL on a singleton, in a dictionary created empty in Awake.
 */
using U = UnityEngine;
using C = System.Collections;
using Collections = System.Collections.Generic;
using Linq = System.Linq.Enumerable;

public class GachaBannerHolder : SingletonMonoBehaviour<GachaBannerHolder> {
    Collections.Dictionary<string, U::Texture> collection;

    private void Awake() {
        collection = new Collections.Dictionary<string, U::Texture>();
    }

    public bool HaveTexture(string url) {
        return collection.ContainsKey(url); 
    }

    public U::Texture GetTexture(string url) {
        // Throws KeyNotFoundException for an unknown URL, so check HaveTexture first.
        return collection[url];
    }

    public void AddTexture(string url, U::Texture tex) {
        // Dictionary.Add throws if the URL is already present.
        collection.Add(url, tex);
    }
}
