/*
 * ICommand implementation whose Execute tests CameraManager.Instance and has an empty body for
 * that case.
 */
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

namespace torrelio.ui.mazemilitia
{
    public class TopViewCameraNavigationUIToggleCommand : Ixnenor.MazeMilitia.Gameplaycode.ICommand
    {

        #region Command Contract method
        public void Execute()
        {
            if (CameraManager.Instance)
            {
            }
        }
        #endregion
    }

}
