/*
 * Declares two enums whose members take consecutive integer values from zero, so inserting or
 * reordering members renumbers every member after them.
 */
using UnityEngine;

public enum EventID
{
    /// <summary>
    /// Zero is also the default value of any unassigned EventID.
    /// </summary>
    None = 0,
    ClickShape,
    EnterDieTrigger,
    Play,
    Pause,
    Resume,
    Restart,
    GoHome,
    //Menu
    ShowMenuUI,
    //Play
    HideMenuUI,
    ShowPlayUI,
    HidePlayUI,
    HideTransparentPlayUI,
    TweenCoverUI,
    HideCoverUI,
    //Pause
    ShowPauseUI,
    HidePauseUI,
    UpdateScoreMenuUI,
    UpdateBestScoreMenuUI,
    //PlayData
    UpdateScoreUI,
    UpdateBestScoreUI,
    //Effect
    PlayParticlePointUI,
    UpdateStarCountPlay
}

public enum GameID
{
    HexaFall,
    Hexagon,
    HexaPuzzle
}
