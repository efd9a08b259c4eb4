/*
 * One row of the death list built by DeadInformationPanel, holding the shooter name, the victim
 * name and the weapon image; on destroy it clears the image's sprite if the image still exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class DeadInformation : MonoBehaviour
    {
        #region UnityMethods
        public Transform myTransform;
        public Text shooterPlayerNameText;
        public Text victimPlayerNameText;
        public Image gunUsedByShooteImage;

        void OnDestroy()
        {
            if (gunUsedByShooteImage != null)
            {
                gunUsedByShooteImage.sprite = null;
            }
        }
        #endregion
        
    }
}
