/*
 * Loads textures from the asset bundle using file names built from numeric ids. Card and mission
 * background textures always go through a static dictionary cache. Character textures are cached
 * only when asked. Nothing in this class removes cache entries, so they stay for as long as the
 * static dictionary lives.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Textureを保持し、解放する機能を提供する
/// </summary>
public class TextureHolder
{


    static Dictionary<string, Texture> _cache;

    static Dictionary<string, Texture> cache
    {
        // The dictionary is created on first access.
        get { return _cache ?? (_cache = new Dictionary<string, Texture>()); }
    }


    static Texture LoadFromCache(string assetName)
    {
        // The first request for a name loads it and stores the result; later requests return the
        // stored texture without loading again.
        if(cache.ContainsKey(assetName))
            return cache[assetName];

        var texture = LoadFromAssetBundle(assetName);
        cache.Add(assetName, texture);

        return texture;
    }


    static Texture LoadFromAssetBundle(string assetName)
    {
        return SingletonMonoBehaviour<AssetBundleResource>.Instance.Load<Texture>(assetName);
    }


    public static Texture GetCardTexture(long index)
    {
        // Pads the id to at least four digits: 7 gives "0007_card", and 12345 stays "12345_card".
        string fileName = string.Format("{0:0000}_card", index);

        return LoadFromCache(fileName);
    }


    public static Texture GetCharacter(long id, bool useCache = false)
    {
        string fileName = string.Format("{0:0000}_bigcard", id);

        // With useCache false, each call loads again and neither reads nor fills the cache.
        return useCache ? LoadFromCache(fileName) : LoadFromAssetBundle(fileName);
    }


    public static Texture GetMissionBG(long backgroundId)
    {
        // Pads to at least two digits: 3 gives "mission_bg03".
        var idString = string.Format("{0:00}", backgroundId);
        string fileName = string.Concat("mission_bg", idString);

        return LoadFromCache(fileName);
    }
}
