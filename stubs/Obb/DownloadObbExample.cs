// Stand-in for the Google Play OBB downloader sample (Android expansion files cannot be fetched here).
using UnityEngine;

public class DownloadObbExample : MonoBehaviour
{
    /// <summary>
    /// Stand-in state: set once the expansion files were asked for.
    /// </summary>
    public bool fetched;

    public void OnFetchObbClicked()
    {
        fetched = true;
        Engine.Record("OBB fetched");
    }
}
