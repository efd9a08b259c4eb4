/*
 * Draws a column of full-width test buttons with Unity's immediate-mode GUI. Each click logs a
 * message, and every button but the first also schedules or cancels local notifications through
 * LNBase and NotificationManager. OnGUI can run several times per frame, but GUILayout.Button
 * returns true only on the pass that handles the click, so each press acts once.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	/// <summary>
	/// Use this example to schedule notification
	/// </summary>
	public class NotificationExample : MonoBehaviour
	{


		/// <summary>
		/// Ordinary UnityGUI drawing
		/// </summary>
		public void OnGUI ()
		{
			// Each button is 20% of the screen height, so the four buttons fill 80% of it; on a
			// screen 1920 pixels high each button is 384 pixels tall.
			if (GUILayout.Button ("Weapon Upgrade", GUILayout.Height (Screen.height * 0.2f), GUILayout.Width (Screen.width))) {
				DebugHelper.Log ("Weapon Upgrade from NotificationExample");
			}
			if (GUILayout.Button ("Crate Unlock", GUILayout.Height (Screen.height * 0.2f), GUILayout.Width (Screen.width))) {
				DebugHelper.Log ("CrateUnlock from NotificationExample");
				LNBase.ScheduleCrateUnlockNotification(System.TimeSpan.FromSeconds(5));

			}

			if (GUILayout.Button ("Clan Timer", GUILayout.Height (Screen.height * 0.2f), GUILayout.Width (Screen.width))) {
				DebugHelper.Log ("Clan Timer from NotificationExample");
				// Two spans are passed as given, ten seconds and then five seconds; how they are
				// used is decided inside LNBase.
				LNBase.ScheduleClanTimerNotification ( System.TimeSpan.FromSeconds (10), System.TimeSpan.FromSeconds (5));

			}


			if (GUILayout.Button ("Cancel all", GUILayout.Height (Screen.height * 0.2f), GUILayout.Width (Screen.width))) {
				NotificationManager.CancelAll ();


			}

		}

	


	

	}
}
