using UnityEngine;

public class LogoReveal : MonoBehaviour
{
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		// Plays the intro video full screen with no controls, so the player cannot skip it.
		Handheld.PlayFullScreenMovie("ixnenorlogoreveal.mp4", Color.black,FullScreenMovieControlMode.Hidden);
	}
}
