using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Settings panel of the heading; names the server regions.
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
    }
}
