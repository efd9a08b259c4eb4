using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Settings panel of the heading; holds the server region choice.
    /// </summary>
    public class SettingsPanel : MonoBehaviour
    {
        /// <summary>
        /// Shown name of a region, e.g. "EUROPE", "USA", "ASIA".
        /// </summary>
        public string GetRegionName(CloudRegionCode code)
        {
            switch (code)
            {
                case CloudRegionCode.eu:
                    return "EUROPE";
                case CloudRegionCode.us:
                    return "USA";
                default:
                    return code.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Region button: "EUROPE", "USA" or "ASIA".
        /// </summary>
        public void OnRegionSelected(string regionName)
        {
            DataManager.Instance.SetCloudRegion(regionName);
            DataManager.Instance.SaveGameData();
        }
    }
}
