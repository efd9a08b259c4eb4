/*
 * Shows the current gun's image and ammo text, and passes weapon purchase, change and switch
 * requests to WeaponSetManager. The ammo text is refreshed through an
 * UpdateCurrentGunAmmoTextInUI2 command, which reads the local player's weapon and calls back into
 * SetCurrentGunAmmoText. Gun sprites come from SpriteManager under the MaskGun folder, keyed by
 * gun name, and DeadInformationPanel uses the same lookup for its rows.
 */
using UnityEngine;
using UnityEngine.UI;
using torrelio.ui.mazemilitia;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class GunStatusShower : MonoBehaviour
    {

        #region Class members
        public Transform myTransform;
        public Image currentGunImage;
        public Text currentGunAmmoText;
        bool _isWeaponInGamePurchased;
        ICommand _ammoCountUpdaterCommand = new UpdateCurrentGunAmmoTextInUI2();
        #endregion

        #region Other members
        /// <summary>
        /// Set through SwitchWeaponAbilityChanged; while false, a click on the gun status does not
        /// switch weapons.
        /// </summary>
        bool _canSwitchWeapon = true;
        #endregion

        #region Class Methods
        public void EnableCurrentGunText(bool enable)
        {
            currentGunAmmoText.gameObject.SetActive(enable);
        }

        public void InGameWeaponPurchased(string weaponName, WeaponCategory category)
        {
            _isWeaponInGamePurchased = true;
            WeaponSetManager.Instance.WeaponPurchasedInGame(weaponName);
        }

        public void ChangeGunOption(string weaponName, WeaponCategory category)
        {
            WeaponSetManager.Instance.WeaponChangeRequest(weaponName);
        }

        public void GunStatusClicked()
        {
            if (_canSwitchWeapon)
                WeaponSetManager.Instance.SwitchWeaponFromWeaponSet();
        }

        public void SetGunAmmoText(string currentGunAmmoCount, string backupGunAmmoCount)
        {
            SetCurrentGunAmmoText(currentGunAmmoCount);
        }

        public void SetCurrentGunAmmoText(string currentGunAmmoCount)
        {
            currentGunAmmoText.text = currentGunAmmoCount;
        }

        public void SetGunAmmoText()
        {
            _ammoCountUpdaterCommand.Execute();
        }

        public Sprite GetGunWhiteImage(string gunName)
        {
            DebugHelper.Log("Loading image for  : " + gunName);
            // The path is "MaskGun/" plus the name, so "Rifle" loads MaskGun/Rifle.
            // DeadInformationPanel skips its row when this returns null.
            return SpriteManager.Instance.LoadSpriteAtPath("MaskGun" + "/" + gunName);
        }

        public void SwitchWeaponAbilityChanged(bool canChange)
        {
            _canSwitchWeapon = canChange;

        }

        /// <summary>
        /// The ammo text is refreshed after the image, so both follow the newly set weapon.
        /// </summary>
        public void SetGunImages(string weaponName, string removesprite)
        {
            currentGunImage.sprite = GetGunWhiteImage(weaponName);
            SetGunAmmoText();
        }
        #endregion

        #region UnityMethods
        void Awake()
        {
            myTransform = transform;
        }

        void OnDisable()
        {
        }
        #endregion


    }
}
