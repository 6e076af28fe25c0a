/*
 * Holds the player's flags, money and experience, and derives the level from experience in steps
 * of 1000.
 */
using UnityEngine;

public class GlobalData {
    public bool IsNoAds;
    public bool IsSound;

    public int Money;
    public int Experience;

    public GlobalData()
    {
        IsNoAds = false;
        IsSound = true;

        Money = 0;
    }

    public int GetLevel()
    {
        // Integer division, so 2500 experience is level 2, covering 2000 up to 3000.
        return  Experience / 1000;
    }

    public int GetMinExp()
    {
        return GetLevel() * 1000;
    }

    public int GetMaxExp()
    {
        return GetMinExp() + 1000;
    }

    public void IncreaseExp()
    {
    }

}
