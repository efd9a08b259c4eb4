/*
 * ICommand implementation with an empty Execute, so running it leaves the UI unchanged.
 */
using torrelio.ui.mazemilitia;
using UnityEngine;
namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class UpdateCurrentGunAmmoTextInUI : ICommand
    {
        #region Interface Members
        public void Execute()
        {
        }
        #endregion
    }
}
