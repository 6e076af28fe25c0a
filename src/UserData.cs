/*
 * Asset holding no-ads, sound and money values, defaulting to false, true and 0; Clone copies all
 * three.
 */
using UnityEngine;

public class UserData : ScriptableObject
{
    public bool IsNoAds;
    public bool IsSound;
    public int Money;

    public UserData()
    {
        IsNoAds = false;
        IsSound = true;
        Money = 0;
    }

    public void Clone(UserData data)
    {
        IsNoAds = data.IsNoAds;
        IsSound = data.IsSound;
        Money = data.Money;
    }
}
