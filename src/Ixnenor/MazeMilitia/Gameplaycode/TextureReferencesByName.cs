using System.Collections.Generic;
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Textures looked up by name in the resources folder named after this asset.
    /// </summary>
    public class TextureReferencesByName : ScriptableObject
    {
        List<Texture> _loadedTextures = new List<Texture>();

        /// <summary>
        /// E.g. "Red" from the asset "PlayerTextureReferences" loads "PlayerTextureReferences/Red".
        /// </summary>
        public Texture GetTexture(string textureName)
        {
            Texture texture = Resources.Load<Texture>(name.Replace("(Clone)", string.Empty) + "/" + textureName);
            _loadedTextures.Add(texture);
            return texture;
        }

        /// <summary>
        /// Frees the textures handed out and destroys this copy.
        /// </summary>
        public void DestroyAtlas()
        {
            for (int i = 0; i < _loadedTextures.Count; i++)
            {
                Resources.UnloadAsset(_loadedTextures[i]);
            }
            _loadedTextures.Clear();
            Destroy(this);
        }
    }
}
