using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the UI sprites set in the SpriteHolder prefab and finds them by name.
/// </summary>
public class SpriteHolderScript : MonoBehaviour
{
    public Sprite[] sprites;

    private Dictionary<string, Sprite> m_SpriteDic;

    /// <summary>
    /// The prefab asset is used without being instantiated, so the lookup table is built on the
    /// first call rather than in Awake. Returns null for an unknown name.
    /// </summary>
    public Sprite GetSprite(string spriteName)
    {
        if (m_SpriteDic == null)
        {
            m_SpriteDic = new Dictionary<string, Sprite>();
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null)
                {
                    m_SpriteDic[sprites[i].name] = sprites[i];
                }
            }
        }

        Sprite sprite;
        if (spriteName == null || !m_SpriteDic.TryGetValue(spriteName, out sprite))
        {
            Log.e("No sprite named: " + spriteName);
            return null;
        }
        return sprite;
    }
}
