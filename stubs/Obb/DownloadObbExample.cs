// Stand-in for the Google Play OBB downloader sample (Android expansion files cannot be fetched here).
using UnityEngine;

public class DownloadObbExample : MonoBehaviour
{
    public void OnFetchObbClicked()
    {
        Engine.Record("OBB fetched");
    }
}
