using System;
using System.Collections.Generic;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Saved string values by key, e.g. the achievement progress in GameData.achievementData.
    /// </summary>
    [Serializable]
    public class StringValuedDictionary
    {
        [SerializeField]
        List<DictionaryAlternativeString> dictionary;

        public StringValuedDictionary(List<DictionaryAlternativeString> dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// A missing key reads as an empty string; setting adds it.
        /// </summary>
        public string this[string key]
        {
            get
            {
                int index = dictionary.IndexOf(new DictionaryAlternativeString { key = key });
                return index < 0 ? string.Empty : dictionary[index].value;
            }
            set
            {
                int index = dictionary.IndexOf(new DictionaryAlternativeString { key = key });
                if (index < 0)
                    dictionary.Add(new DictionaryAlternativeString { key = key, value = value });
                else
                    dictionary[index].value = value;
            }
        }
    }
}
