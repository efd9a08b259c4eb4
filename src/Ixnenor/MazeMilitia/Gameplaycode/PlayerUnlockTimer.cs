using System;
using torrelio.ui.mazemilitia;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    /// <summary>
    /// Locks rented outfits again.
    /// </summary>
    [Serializable]
    public class PlayerUnlockTimer
    {
        /// <summary>
        /// Removes the outfit from the unlocked ones; if it was worn, the standard outfit is worn
        /// instead.
        /// </summary>
        public void LockItem(string itemName)
        {
            GameData gamedata = torrelio.ui.mazemilitia.DataManager.Instance.Gamedata;
            gamedata.Unlockplayer.Remove(itemName);
            if (gamedata.equipedPlayerName == itemName)
            {
                gamedata.equipedPlayerName = "StandardOutfit";
            }
        }
    }
}
