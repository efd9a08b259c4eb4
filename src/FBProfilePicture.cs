/*
 * Static entry points that fetch a Facebook profile image as a Texture through FBGraphUtility and
 * pass it to the caller's callback. Each public method first checks FB.IsLoggedIn, and the URL
 * forms also check for a non-empty URL. When a check fails, the callback, if one is given,
 * receives null at once instead of waiting for a load. The nested helper takes a two-step route: a
 * Graph API call that reads the picture URL, then a plain image load of that URL.
 */
using UnityEngine;
using com.ixnenor.mazemilitia;
using Facebook.Unity;
using System;

public class FBProfilePicture
{
		private static Action<Texture> OnTexture;
	public static void GetProfilePicture (string uid, Action<Texture> callBack = null)
	{
				if (FB.IsLoggedIn) {
						DebugHelper.Log (MyFB.Instance.GetPictureQuery (uid));
						FBGraphUtility.instance.LoadImgFromGraphURL (MyFB.Instance.GetPictureQuery (uid), callBack);
				} else {
						if (callBack != null)
								callBack (null);
				}
		}

	/// <summary>
	/// Width and height go to GetPictureQuery unchanged, and null means no size is given to it.
	/// </summary>
	public static void GetProfilePictureBySize(string uid,Action<Texture> callBack = null, int? width=null, int? height=null )
	{
		
		if (FB.IsLoggedIn)
		{
			DebugHelper.Log(MyFB.Instance.GetPictureQuery(uid, width, height));
			FBGraphUtility.instance.LoadImgFromGraphURL(MyFB.Instance.GetPictureQuery(uid, width, height), callBack);
		}
		else
		{
			if (callBack != null)
				callBack(null);
		}
	}

	public static void GetProfilePictureByGraphUrl(string url, Action<Texture> callback){
		if (FB.IsLoggedIn && !string.IsNullOrEmpty(url))
		{
			FBGraphUtility.instance.LoadImgFromGraphURL(url, callback);
		}
		else
		{
			if (callback != null)
				callback(null);
		}
	}

	public static void GetProfilePictureByWebUrl(string url, Action<Texture> callback){
		// Unlike the graph form, this loads a direct image URL with LoadImgFromURL rather than
		// LoadImgFromGraphURL.
		if (FB.IsLoggedIn && !string.IsNullOrEmpty(url))
		{
			FBGraphUtility.instance.LoadImgFromURL(url, callback);
		}
		else
		{
			if (callback != null)
				callback(null);
		}
	}


	private static string fbURL ="?fields=picture.fields(url)";

		class FbProfilePictureHelper
		{
			Action<Texture> _onTexture;
			public void GetProfilePictureHelper (string uid, Action<Texture> callBack = null)
			{
				// A null callback leaves any callback stored by an earlier call in place, so that
				// earlier callback receives the next texture.
				if (callBack != null) {
						_onTexture = callBack;
				}
				DebugHelper.Log ("get profile picture call...");
				// The uid is put in front of the field query; for example, uid "me" gives
				// "me?fields=picture.fields(url)".
				string queryString = uid + fbURL;
				FB.API (queryString, HttpMethod.GET, GetPlayerProfileCallback);
			}
		
			void GetPlayerProfileCallback (IGraphResult result)
			{
				// On a Graph error the stored callback is never invoked, so a caller waiting on it
				// gets neither a texture nor null.
				if (result.Error != null) {
						DebugHelper.LogError (result.Error);
						return;
				}
				string picUrl = FBGraphUtility.instance.DeserializePictureURL (result.ResultDictionary);
				FBGraphUtility.instance.LoadImgFromURL (picUrl, _onTexture);
		}
	}


}
