/*
 * Keeps the cloth color choice in PlayerPrefs under one key, so it lasts across restarts.
 * IsDataSaved tells whether a choice was ever stored, since the getter returns an empty string
 * when the key is missing.
 */
using UnityEngine;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// The player's character choice, kept in PlayerPrefs.
    /// </summary>
    public class CharacterConfigurationData : MonoBehaviour
    {
        public static CharacterConfigurationData Instance;

        const string ClothColorNameKey = "ClothColorName";

        public string ClothColorName
        {
            get { return PlayerPrefs.GetString(ClothColorNameKey); }
            set { PlayerPrefs.SetString(ClothColorNameKey, value); }
        }

        void Awake()
        {
            Instance = this;
        }

        public bool IsDataSaved()
        {
            return PlayerPrefs.HasKey(ClothColorNameKey);
        }
    }
}
