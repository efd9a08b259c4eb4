/*
 * Loads the sprite at path into image each time the object is enabled and unloads it on disable.
 * It goes through MainMenuManager when that instance exists and through SpriteManager otherwise.
 */
using torrelio.ui.mazemilitia;
using UnityEngine;
using UnityEngine.UI;

// <summary>
//   Ui border sprite load.
// </summary>
public class UIBorderSpriteLoad : MonoBehaviour
{
    public Image image;
    public string path = "UI/seperator";

    void OnEnable()
    {
        if (MainMenuManager.Instance != null)
        {
            MainMenuManager.Instance.LoadSprite(image, path);
        }
        else
        {
            SpriteManager.Instance.AssignSpriteFromPath(image, path);
        }
    }

    void OnDisable()
    {
        if (MainMenuManager.Instance != null)
        {
            MainMenuManager.Instance.UnloadResourceImage(image);
        }
        else if (image != null)
        {
            SpriteManager.Instance.UnloadImageSprite(image);
        }
    }
}
