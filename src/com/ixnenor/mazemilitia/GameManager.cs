/*
 * Holds session game settings on a first-instance singleton and applies currency grants that
 * arrive through push messages. The first instance waits two seconds after Awake and then
 * schedules the idle reminders. The Mazename setter mirrors the name into DataManager's start and
 * broadcast data so all three stay in step. The static currency methods parse the given strings
 * and add them to the game data, leaving the save to the caller.
 */
using System.Collections;
using UnityEngine;
using Ixnenor.MazeMilitia.Gameplaycode;


namespace com.ixnenor.mazemilitia
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned only by the first Awake; later instances neither replace it nor schedule
        /// reminders.
        /// </summary>
        public static GameManager Instance;

        public Ixnenor.MazeMilitia.Gameplaycode.GameMode gametype;

        #region RoomType
        public RoomType roomtype;
        #endregion

        public bool isMazeFilterEnable;

        private string _mazename;
        public string Mazename
        {
            get { return _mazename; }
            set
            {
                _mazename = value;
                // Every assignment writes through to DataManager, so DataManager.Instance must
                // exist before Mazename is first set.
                DataManager.Instance.gameStartData.MazeName = _mazename;
                DataManager.Instance.broadcastData.mazeName = _mazename;
            }
        }

        public MazeType mazeType = MazeType.warehouse;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                StartCoroutine(OnStart());
            }
        }

        IEnumerator OnStart()
        {
            yield return new WaitForSeconds(2);
            LNBase.ScheduleNonPlayingNotification();
        }

        /// <summary>
        /// Called when the room is left: forgets that room's type.
        /// </summary>
        public void LeftRoom()
        {
            roomtype = RoomType.Private;
        }

        public static void SetGameGoldCurrency(string gold)
        {
            DebugHelper.Log("Gold Game Currency Add From Notification is : " + gold);
            // Adds rather than sets: gold "50" on a balance of 200 gives 250. int.Parse throws on
            // text that is not an integer.
            torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.Gold += (int.Parse(gold));

        }

        public static void SetGameCashCurrency(string cash)
        {
            DebugHelper.Log("Cash Game Currency Add From Notification is : " + cash);
            torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.Cash += (int.Parse(cash));
        }

        public static void SetGameCurrency(string gold, string cash)
        {
            DebugHelper.Log("Gold&cash Game Currency Add From Notification is : " + gold +"&"+ cash);
            // Gold is added before cash is parsed, so an unparsable cash string still leaves the
            // gold added.
            torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.Gold += (int.Parse(gold));
            torrelio.ui.mazemilitia.DataManager.Instance.Gamedata.Cash += (int.Parse(cash));
        }
    }

}
