using System;
using UnityEngine;

/// <summary>
/// Stands in for the ads and analytics services, which are not rebuilt: the logs only print a
/// line, no rewarded video is ever loaded and no ad is shown. It keeps the user data as JSON in
/// PlayerPrefs.
/// </summary>
public class ServicesManager : MonoBehaviour
{
    private const string KEY_USER_DATA = "GlobalUserData";

    public GlobalData userData;

    /// <summary>
    /// Loads the user data the first time only; later calls keep the one in memory.
    /// </summary>
    public void InitServices(bool initAds, bool initAnalytics, bool initLeaderBoard)
    {
        if (userData != null)
            return;

        if (PlayerPrefs.HasKey(KEY_USER_DATA))
            userData = JsonUtility.FromJson<GlobalData>(PlayerPrefs.GetString(KEY_USER_DATA));
        else
            userData = new GlobalData();
    }

    public void SaveUserData()
    {
        PlayerPrefs.SetString(KEY_USER_DATA, JsonUtility.ToJson(userData));
    }

    public void SendLogPlay(GameID gameID)
    {
        Debug.Log("[analytics] play " + gameID);
    }

    public void SendLogGameOver(GameID gameID)
    {
        Debug.Log("[analytics] game over " + gameID);
    }

    public void SendLogRestart(GameID gameID)
    {
        Debug.Log("[analytics] restart " + gameID);
    }

    public bool IsRewardLoaded()
    {
        return false;
    }

    /// <summary>
    /// No ad is shown, so onClosed runs at once and onShowed never does.
    /// </summary>
    public void ShowFullAdsWithTime(float time, Action onClosed, Action onShowed = null)
    {
        onClosed();
    }
}
