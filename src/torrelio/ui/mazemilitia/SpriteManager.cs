/*
 * Caches sprites from Resources by path, so repeated loads of a path return the same sprite
 * without another Resources.Load. A cached sprite is unloaded when an image lets it go. The shared
 * instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Loads sprites from Resources once per path and frees them again.
    /// </summary>
    public class SpriteManager : MonoBehaviour
    {
        public static SpriteManager Instance;

        Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();

        void Awake()
        {
            Instance = this;
        }

        public void AssignSpriteFromPath(Image image, string path)
        {
            image.sprite = LoadSpriteAtPath(path);
        }

        /// <summary>
        /// Frees the image's sprite if this manager loaded it, and clears the image.
        /// </summary>
        public void UnloadImageSprite(Image image)
        {
            string path = null;
            // This is a reverse lookup by value: if several paths hold the sprite, the last one
            // enumerated wins. A sprite not loaded through this manager matches no entry, so it is
            // not unloaded.
            foreach (KeyValuePair<string, Sprite> loadedSprite in loadedSprites)
            {
                if (loadedSprite.Value == image.sprite)
                    path = loadedSprite.Key;
            }
            if (path != null)
                RemoveSprite(path);
            image.sprite = null;
        }

        public Sprite LoadSpriteAtPath(string path)
        {
            Sprite sprite;
            // A path that fails to load caches null too, so it is not tried again until
            // RemoveSprite drops it.
            if (!loadedSprites.TryGetValue(path, out sprite))
            {
                sprite = Resources.Load<Sprite>(path);
                loadedSprites[path] = sprite;
            }
            return sprite;
        }

        public void RemoveSprite(string path)
        {
            Sprite sprite;
            if (loadedSprites.TryGetValue(path, out sprite))
            {
                // The entry is dropped, so a later load of the same path reads it from Resources
                // again.
                loadedSprites.Remove(path);
                Resources.UnloadAsset(sprite);
            }
        }
    }
}
