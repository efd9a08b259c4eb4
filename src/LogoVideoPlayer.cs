using System;
using System.Collections;
using System.Collections.Generic;
using Ixnenor.MazeMilitia.Gameplaycode;
using UnityEngine;

/// <summary>
/// Fetches the obb, decides a random loading screen and shows the loading panel
/// </summary>
public class LogoVideoPlayer : MonoBehaviour
{
	public LoadingPanel loadingScreen;

	/// <summary>
	/// Loading screen set numbers; DecideLoadingScreen picks from the same 1 to 6 range by random
	/// choice, not from this list.
	/// </summary>
	public List<int> loadingIndex = new List<int>() {
		2,
		3,
		1,
		5,
		4,
		6
	};

	public GameObject internetTime;

	public DownloadObbExample obbDownloader;

	/// <summary>
	/// Flag to check and decide to load required loading screen value from PlayerPref
	/// </summary>
	bool _isLogoRevealPlayed;

	/// <summary>
	/// Fetches the obb and decides the loading screen.
	/// </summary>
	private IEnumerator Start ()
	{
		// The OBB fetch runs on devices only; the editor skips it.
		if (!Application.isEditor) {
			obbDownloader.OnFetchObbClicked();
		}
		yield return new WaitForSeconds(1f);
		DecideLoadingScreen();
	}

	/// <summary>
	/// Decides the loading screen.
	/// </summary>
	void DecideLoadingScreen ()
	{
		// Random.Range with int arguments excludes the upper bound, so the result is 1 to 6.
		int loadingSetNo = UnityEngine.Random.Range(1, 7);
		// The chosen set is stored in PlayerPrefs so that later screens can reuse it.
		PlayerPrefs.SetInt("loadingIndexOnFirstScreen", loadingSetNo);
		loadingScreen.loadingSetNo = loadingSetNo;
		loadingScreen.loadingCompleted = LoadNextScene;
		loadingScreen.gameObject.SetActive(true);
		this.InvokeAction(GetTime, 0.5f);
		
	}

	void GetTime()
	{
		if(internetTime != null) { internetTime.SetActive(true); }

	}
	/// <summary>
	/// Loads the next scene.
	/// </summary>
	void LoadNextScene ()
	{
		Utility.LoadScene(
			"Mainmenu");
	}

	/// <summary>
	/// Called when application back.
	/// </summary>
	private void OnApplicationPause(bool isPaused)
	{
		// On resume, a new loading screen is picked only when _isLogoRevealPlayed is set.
		if (!isPaused && _isLogoRevealPlayed)
			DecideLoadingScreen();
	}
}
