// Plain stand-ins for the ads services, which are not rebuilt: the publisher's ads manager and the Unity Ads SDK.
// No ad is ever shown.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ads_Manager : MonoBehaviour
{
    public void Pre_load_Admob_Inter() { Debug.Log("Ads: no interstitial to preload"); }
    public void Hide_Banner() { Debug.Log("Ads: no banner to hide"); }
    public void Level_End_Ads() { Debug.Log("Ads: no level end ad"); }
    public void Rate_US_Like() { Debug.Log("Ads: no store page to open"); }

    // Shows no ad and loads the level.
    public void Show_Ad_Load_Level(string sceneName) { SceneManager.LoadScene(sceneName); }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        // Shows nothing: the video counts as watched to the end.
        public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(ShowResult.Finished);
    }
}
