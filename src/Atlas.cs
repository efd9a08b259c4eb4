using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprites looked up by name in the resources folder named after this atlas.
/// </summary>
public class Atlas : ScriptableObject
{
    List<Image> _registeredImages = new List<Image>();

    /// <summary>
    /// Sets the image's sprite and registers the image, so DestroyAtlas clears it.
    /// </summary>
    public void AssignSprite(Image image, string spriteName)
    {
        image.sprite = GetSpriteImageRegistrationNotRequired(spriteName);
        _registeredImages.Add(image);
    }

    /// <summary>
    /// E.g. "Rank1" from the atlas "GUI/LeaderBoard" is "GUI/LeaderBoard/Rank1".
    /// </summary>
    public Sprite GetSpriteImageRegistrationNotRequired(string spriteName)
    {
        return Resources.Load<Sprite>(name.Replace("(Clone)", string.Empty) + "/" + spriteName);
    }

    /// <summary>
    /// Takes the sprites off the registered images, frees them and destroys this atlas.
    /// </summary>
    public void DestroyAtlas()
    {
        foreach (Image image in _registeredImages)
        {
            if (image != null && image.sprite != null)
            {
                Resources.UnloadAsset(image.sprite);
                image.sprite = null;
            }
        }
        _registeredImages.Clear();
        Destroy(this);
    }
}
