/*
 * Loads sprites from Resources at "Atlas/<atlas>/<name>" and caches them by that path; Init
 * empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集管理：按图集和名字取精灵，取过的精灵缓存起来
/// </summary>
public class AtlasManager : MonoSingletonBase<AtlasManager>
{
    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

    public override void Init()
    {
        spriteDic.Clear();
    }

    public Sprite GetSprite(AtlasType atlasType, string spriteName)
    {
        string path = "Atlas/" + atlasType + "/" + spriteName;
        Sprite sprite;
        // A cached null, from a missing or destroyed sprite, is loaded again rather than returned.
        if (!spriteDic.TryGetValue(path, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(path);
            spriteDic[path] = sprite;
        }
        return sprite;
    }
}
