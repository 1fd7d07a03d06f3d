/*
 * Loads the SpriteHolder prefab from Resources on first use and caches it and its
 * SpriteHolderScript in static fields. Sprites are then looked up by name through that holder.
 */
using UnityEngine;

public class SpriteManager
{
    private static GameObject spriteGameObject;
    private static SpriteHolderScript spriteHolder;

    public static Sprite GetSprite(string spriteName)
    {
        if (spriteGameObject == null)
        {
            spriteGameObject = Resources.Load<GameObject>("Textures/SpriteHolder");
        }
        if (spriteHolder == null)
        {
            spriteHolder = spriteGameObject.GetComponent<SpriteHolderScript>();
        }
        return spriteHolder.GetSprite(spriteName);
    }
}
