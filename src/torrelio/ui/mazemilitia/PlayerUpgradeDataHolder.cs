/*
 * Holds the list of outfit names, each paired with a byte id, and exposes it through a static
 * instance set in Awake. Lookups scan the list and return the first match or null;
 * ObservableStringListForPlayer searches the same list by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Every player outfit with the id the cloud dataset stores.
    /// </summary>
    public class PlayerUpgradeDataHolder : MonoBehaviour
    {
        /// <summary>
        /// Null until an instance's Awake has run; a later instance replaces it.
        /// </summary>
        public static PlayerUpgradeDataHolder Instance;

        /// <summary>
        /// The inspector's serialized values replace these defaults. Ids must stay unique, because
        /// the lookup by id returns the first match.
        /// </summary>
        public List<PlayerUpgradeData> playerUpgradeDataList = new List<PlayerUpgradeData>
        {
            new PlayerUpgradeData { name = "MilitiaPrivate", playerId = 0 },
            new PlayerUpgradeData { name = "StandardOutfit", playerId = 1 },
            new PlayerUpgradeData { name = "MilitiaCommando", playerId = 2 },
        };

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public PlayerUpgradeData GetPlayerUpgradeDataOf(byte playerId)
        {
            return playerUpgradeDataList.Find(data => data.playerId == playerId);
        }
    }

    [Serializable]
    public class PlayerUpgradeData
    {
        public string name;
        /// <summary>
        /// A byte, so there can be at most 256 distinct ids; change reports carry it as its decimal
        /// string.
        /// </summary>
        public byte playerId;
    }
}
