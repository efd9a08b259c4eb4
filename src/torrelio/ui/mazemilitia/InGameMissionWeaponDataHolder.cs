/*
 * Holds an inspector-filled list of weapon names with their mission upgrade values and exposes the
 * first instance to wake for lookups. GetWeaponMissionUpgradeValue returns the value of the first
 * entry whose name matches exactly, or 0 when none does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    public class InGameMissionWeaponDataHolder : MonoBehaviour
    {
        public static InGameMissionWeaponDataHolder Instance;
        public List<MissionDataHolder> missionDataHolderList = new List<MissionDataHolder>();

        private void Awake()
        {
            // Later instances keep running but cannot be reached through Instance.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public int GetWeaponMissionUpgradeValue(string name)
        {
            for (int i = 0; i < missionDataHolderList.Count; i++)
            {
                if (missionDataHolderList[i].weaponName == name)
                {
                    return missionDataHolderList[i].missionUpgradeValue;
                }
            }

            return 0;
        }

    }

    /// <summary>
    /// One weapon and its mission upgrade value, serializable so it can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class MissionDataHolder
    {
        public string weaponName;
        public int missionUpgradeValue;
    }
}
