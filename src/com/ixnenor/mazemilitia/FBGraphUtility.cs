using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace com.ixnenor.mazemilitia
{
    /// <summary>
    /// Loads profile pictures: a Graph query for the picture URL, then the URL through WWW. The
    /// callback gets null when there is no URL or the load fails; it may itself be null.
    /// </summary>
    public class FBGraphUtility : MonoBehaviour
    {
        public static FBGraphUtility instance;

        void Awake()
        {
            if (instance == null)
                instance = this;
        }

        public void LoadImgFromGraphURL(string url, Action<Texture> callback)
        {
            FB.API(url, HttpMethod.GET, result =>
            {
                LoadImgFromURL(result.Error == null ? DeserializePictureURL(result.ResultDictionary) : null, callback);
            });
        }

        public void LoadImgFromURL(string url, Action<Texture> callback)
        {
            if (string.IsNullOrEmpty(url))
            {
                if (callback != null)
                    callback(null);
                return;
            }
            StartCoroutine(LoadImg(url, callback));
        }

        IEnumerator LoadImg(string url, Action<Texture> callback)
        {
            WWW www = new WWW(url);
            yield return www;
            if (callback != null)
                callback(string.IsNullOrEmpty(www.error) ? www.texture : null);
        }

        /// <summary>
        /// Reads "url" from the "data" object of a picture query's answer; null when it has none.
        /// </summary>
        public string DeserializePictureURL(IDictionary<string, object> result)
        {
            object url = null;
            ((IDictionary<string, object>)result["data"]).TryGetValue("url", out url);
            return url as string;
        }
    }
}
