/*
 * Drives the game scene through the test host: each test loads scene 1, acts through the host's
 * taps, clicks, triggers, collisions and timed runs, then checks the GameController, named scene
 * objects, saved data and printed lines. Sounds and Android calls show up only as console lines,
 * which Heard captures by swapping Console.Out for the length of an action. Saved state that a
 * test needs, such as stars or a best score, is written before StartGame so the scene reads it as
 * it loads. Game and User go through the singletons on each access, so they follow whichever
 * instance is current after a scene reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVROVIA.Six;
using Six.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game scene (scene 1) played as a user would: taps, buttons, stars, the die zone.</summary>
public class GameSceneTests : SceneTest
{
    static GameController Game => Singleton<GameController>.Instance;
    static GlobalData User => Singleton<ServicesManager>.Instance.userData;

    /// <summary>Loads the game scene; its first frame starts a game.</summary>
    static void StartGame()
    {
        Host.LoadScene(1);
        Host.Run(1f);
    }

    /// <summary>
    /// Host.Find gives null for an object that is not in the scene, so these helpers throw
    /// NullReferenceException instead of returning a value when the name is missing.
    /// </summary>
    static string TextOf(string name) => Host.Find(name).GetComponent<Text>().text;
    static string ImageOf(string name) => Host.Find(name).GetComponent<Image>().sprite.name;
    static string HexagonSprite => Host.Find("Hexagon").GetComponent<SpriteRenderer>().sprite.name;
    static AchievementControl[] Stars => UnityEngine.Object.FindObjectsOfType<AchievementControl>();

    /// <summary>
    /// Taps the world position of the shape transform's first child, not the shape's own position,
    /// and fails the test when Host.Tap returns false.
    /// </summary>
    static void TapShape(Shape shape) => Assert.True(Host.Tap(shape.TransformShape.GetChild(0).position));

    /// <summary>
    /// Pause, then the pause panel's Home: the menu (Store, Sound, Share) shows, and stays only until
    /// the hub loads at the end of the frame, so its buttons are clicked before any frame runs.
    /// </summary>
    static void OpenMenu()
    {
        Assert.True(Host.Click("PauseButton"));
        Assert.True(Host.Click("PauseHome"));
        Assert.NotNull(Host.Find("MenuPanel"));
    }

    /// <summary>A player who already holds these stars (the services' Money), as when coming from the hub.</summary>
    static void GiveStars(int stars)
    {
        // FixSingleton is called before Instance is read, and the data is saved, so the scene that
        // StartGame loads next reads these stars as already held.
        Singleton<ServicesManager>.FixSingleton();
        ServicesManager services = Singleton<ServicesManager>.Instance;
        services.InitServices(false, false, false);
        services.userData.Money = stars;
        services.SaveUserData();
    }

    /// <summary>What the action printed: the "[sound] clip" lines among others.</summary>
    static string Heard(Action action)
    {
        // The old writer is restored in finally, so an assertion that fails inside the action does
        // not leave later output captured.
        TextWriter console = Console.Out;
        var heard = new StringWriter();
        Console.SetOut(heard);
        try { action(); }
        finally { Console.SetOut(console); }
        return heard.ToString();
    }

[Fact]
    public void NewGame_BuildsTutorialRowsThenTheTowerWithTheHexagonOnTop()
    {
        StartGame();

        List<Block> blocks = Game.BlocksList;
        Assert.Equal(new[] { ShapeType.HORIZONTAL5 }, blocks[0].ShapesList.Select(s => s.Type));
        Assert.Equal(new[] { ShapeType.HORIZONTAL2, ShapeType.HORIZONTAL3 }, blocks[1].ShapesList.Select(s => s.Type));
        int rows = blocks.Sum(b => b.rows), wanted = ScriptableObject.CreateInstance<SettingConfig>().CountRowFirstInit;
        // Blocks are added until their rows reach CountRowFirstInit, stopping on the block that
        // reaches it: if the target were 20, a tower of 18 rows plus a last block of 3 gives 21,
        // which passes, while 18 + 3 + 2 would fail.
        Assert.True(rows >= wanted && rows - blocks.Last().rows < wanted, $"{rows} rows");
        for (int i = 1; i < blocks.Count; i++)
        {
            // Centres are a quarter of the two row counts apart, which is half of each block's
            // height at 0.5 per row, so neighbouring blocks touch; blocks of 1 and 2 rows sit 0.75
            // apart, and index 0 is the highest.
            Assert.Equal(0.25f * (blocks[i - 1].rows + blocks[i].rows),
                blocks[i - 1].TransformBlock.position.y - blocks[i].TransformBlock.position.y, 4);
        }
        // The hexagon sits half the top block's height plus 0.6 above its centre: for 1 row, (0.5
        // + 1.2) / 2 = 0.85.
        Assert.Equal(blocks[0].TransformBlock.position + new Vector3(0f, (0.5f * blocks[0].rows + 1.2f) / 2f, 0f),
            Host.Find("Hexagon").transform.position);
        // A numbered star at every 10 rows.
        Assert.Equal(new[] { "1", "2" }, Stars.Select(s => s.Text.text));

        Assert.Equal(0, Game.Score);
        Assert.Equal("0", TextOf("ScorePlaying"));
        Assert.NotNull(Host.Find("PlayingPanel"));
        Assert.Null(Host.Find("MenuPanel"));
        // The tutorial pointer starts on the single shape of the top block.
        Assert.Same(blocks[0].ShapesList[0].TransformShape, Host.Find("TextTutorial").GetComponent<TextTutorialPos>().Target);
    }

    [Fact]
    public void TappingShapes_RemovesThemForFivePointsEachAndWalksTheTutorial()
    {
        StartGame();
        Shape[] tutorial = { Game.BlocksList[0].ShapesList[0], Game.BlocksList[1].ShapesList[0], Game.BlocksList[1].ShapesList[1] };
        TextTutorialPos pointer = Host.Find("TextTutorial").GetComponent<TextTutorialPos>();

        // The tap runs inside Heard so the TapWood line is caught; the shape leaves the block's
        // list and its object is deactivated.
        Assert.Contains("[sound] TapWood", Heard(() => TapShape(tutorial[0])));
        Assert.Empty(Game.BlocksList[0].ShapesList);
        Assert.False(tutorial[0].TransformShape.gameObject.activeSelf);
        // On a fresh player the best score follows the score straight away, before any frame runs.
        Assert.Equal((5, 5), (Game.Score, Game.BestScore));
        Assert.Same(tutorial[1].TransformShape, pointer.Target);
        Host.Run(0.6f);
        Assert.Equal(("5", "5"), (TextOf("ScorePlaying"), TextOf("BestScorePlaying")));
        Assert.NotNull(Host.Find("PointText(Clone)"));

        TapShape(tutorial[1]);
        Assert.Same(tutorial[2].TransformShape, pointer.Target);
        // The tutorial ends only with its third shape, and the pointer object is then removed.
        Assert.False(Game.IsDidTut);
        TapShape(tutorial[2]);
        Assert.True(Game.IsDidTut);
        Assert.Null(Host.Find("TextTutorial"));
        Assert.Equal((15, 15), (Game.Score, Game.BestScore));
    }

    [Fact]
    public void Pause_SavesTheGameStopsTimeAndShowsThePanel_ResumeGoesOn()
    {
        StartGame();
        TapShape(Game.BlocksList[0].ShapesList[0]);

        Assert.True(Host.Click("PauseButton"));
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Host.Find("PausePanel"));
        // Pausing writes the game out, including the score of 5, one saved entry per block, and
        // the best score.
        DataSaveGame saved = DataManager.Instance().LoadDataSavedGame();
        Assert.Equal(5, saved.CurrentScore);
        Assert.Equal(Game.BlocksList.Count, saved.BlockListData.Count);
        Assert.Equal(5, DataManager.Instance().LoadData().BestScoreData);
        // With timeScale at 0 this tap removes nothing, so the same shape is still at
        // BlocksList[1] after resuming and earns the next 5.
        TapShape(Game.BlocksList[1].ShapesList[0]);
        Assert.Equal(5, Game.Score);

        Assert.True(Host.Click("PauseResume"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Host.Find("PausePanel"));
        TapShape(Game.BlocksList[1].ShapesList[0]);
        Assert.Equal(10, Game.Score);
    }

    [Fact]
    public void RestartFromPause_ClearsBlocksAndStars_ThenANewGameAfterHalfASecond()
    {
        StartGame();
        TapShape(Game.BlocksList[0].ShapesList[0]);
        Host.Click("PauseButton");

        // Restarting clears the blocks, stars and saved block list at once, then builds a new game
        // between 0.45 and 0.55 s later, with the two stars of a fresh start.
        Assert.True(Host.Click("PauseRestart"));
        Assert.Null(Host.Find("PausePanel"));
        Assert.Empty(Game.BlocksList);
        Assert.Empty(Stars);
        Assert.Null(DataManager.Instance().LoadDataSavedGame().BlockListData);
        Host.Run(0.45f);
        Assert.Empty(Game.BlocksList);
        Host.Run(0.1f);
        Assert.NotEmpty(Game.BlocksList);
        Assert.Equal(2, Stars.Length);
        Assert.NotNull(Host.Find("Hexagon"));
        Assert.Equal((0, "0"), (Game.Score, TextOf("ScorePlaying")));
    }

    [Fact]
    public void HomeFromThePausePanel_LoadsTheHub_WherePlayResumesTheSavedGame()
    {
        StartGame();
        TapShape(Game.BlocksList[0].ShapesList[0]);
        // No physics here: the hexagon is put where a fall would have left it.
        Transform hexagon = Host.Find("Hexagon").transform;
        hexagon.position = new Vector3(0.3f, -0.4f, 0f);
        hexagon.eulerAngles = new Vector3(0f, 0f, 30f);
        Host.Run(1f);
        // A fingerprint of the tower: each block becomes one string of its shapes' type, world
        // position and colour to three decimals.
        Func<string[]> tower = () => Game.BlocksList.Select(b => string.Join(" ", b.ShapesList.Select(s =>
            $"{s.Type}{s.TransformShape.position}{s.ColorShape.r:F3}{s.ColorShape.g:F3}{s.ColorShape.b:F3}"))).ToArray();
        string[] saved = tower();
        Vector3 camera = Host.Find("GameCamera").transform.position;

        OpenMenu();
        Assert.Null(Host.Find("PausePanel"));
        // One frame lets the hub load, which removes the game's controller.
        Host.Run(0.1f);
        Assert.Null(Host.Find("GameController"));
        Assert.True(Host.Click("Play"));
        Host.Run(0.1f);
        Assert.Equal(saved, tower());
        // The tapped top block is kept as an empty block rather than dropped, so its string is
        // empty.
        Assert.Equal("", saved[0]);
        hexagon = Host.Find("Hexagon").transform;
        Assert.Equal((new Vector3(0.3f, -0.4f, 0f), 30f), (hexagon.position, hexagon.eulerAngles.z));
        // The camera only has to come back within 0.2 of where it was, not to the exact position.
        Assert.True((camera - Host.Find("GameCamera").transform.position).magnitude < 0.2f);
        Assert.Equal((5, "5"), (Game.Score, TextOf("ScorePlaying")));
    }

    [Fact]
    public void Camera_FollowsTheHexagonAtItsOffset()
    {
        StartGame();
        Host.Find("GameCamera").GetComponent<FollowCamera>().offset = new Vector3(0f, 1f, -2f);
        // Three seconds of frames let the camera close in before it is checked against a 0.1
        // tolerance.
        Host.Run(3f);
        // The height keeps the offset above the hexagon; the depth, which is not followed, stays.
        var expected = new Vector3(0f, Host.Find("Hexagon").transform.position.y + 1f, -10f);
        Assert.True((expected - Host.Find("GameCamera").transform.position).magnitude < 0.1f);
    }

    [Fact]
    public void TakingAStar_AddsOneToStarsAndMoney_AndTheLabels()
    {
        StartGame();
        AchievementControl star = Stars[0];

        string heard = Heard(() =>
        {
            // The star is taken by the hexagon entering its trigger; the frames after it run
            // inside Heard so the TakeStar line is caught.
            Assert.True(Host.Trigger(star.name, "Hexagon"));
            Host.Run(1.1f);
        });
        Assert.Contains("[sound] TakeStar", heard);
        Assert.False(star.Star.activeSelf);
        // Taking a star raises both the game's count and the saved Money.
        Assert.Equal((1, 1), (Game.StarsCollected, User.Money));
        Assert.Equal("1", TextOf("StarCountPlaying"));
        Host.Click("PauseButton");
        Assert.Equal("1", TextOf("StarCountPause"));
    }

    [Fact]
    public void DyingInTheDieZone_ShowsGameOverAfterThreeSeconds_NextPlaysAgain()
    {
        StartGame();
        TapShape(Game.BlocksList[0].ShapesList[0]);
        TapShape(Game.BlocksList[1].ShapesList[0]);
        Host.Trigger("DieZone", "Hexagon");
        // The game over panel needs 3 s, so 3.1 s of frames are run before its labels are read.
        Host.Run(3.1f);
        Assert.Equal(("10", "10"), (TextOf("GameOverScore"), TextOf("GameOverBest")));
        Assert.Equal(10, DataManager.Instance().LoadData().BestScoreData);
        Assert.Empty(Game.BlocksList);

        Assert.True(Host.Click("GameOverNext"));
        Assert.Null(Host.Find("GameOverPanel"));
        Host.Run(0.6f);
        Assert.NotEmpty(Game.BlocksList);
        TapShape(Game.BlocksList[0].ShapesList[0]);
        Host.Pause();

        // Right after dying the saved game is cleared and no TransparentUI is shown; the panel
        // appears between 2.9 and 3.1 s.
        Assert.Contains("[sound] Gameover", Heard(() => Host.Trigger("DieZone", "Hexagon")));
        Assert.Null(DataManager.Instance().LoadDataSavedGame().BlockListData);
        Assert.Null(Host.Find("TransparentUI"));
        Host.Run(2.9f);
        Assert.Null(Host.Find("GameOverPanel"));
        Host.Run(0.2f);
        // A score of 5 leaves the best at the earlier 10.
        Assert.Equal(("5", "10"), (TextOf("GameOverScore"), TextOf("GameOverBest")));

        // The third game over with no rewarded video loaded shows one interstitial.
        Host.Click("GameOverNext");
        Host.Run(0.6f);
        Host.Trigger("DieZone", "Hexagon");
        // Output is split into lines and exactly one must end with showInters(), the Android call
        // the stub prints.
        Assert.Single(Heard(() => Host.Run(3.1f)).Split('\n'), line => line.EndsWith("showInters()"));
    }

    [Fact]
    public void Store_BuysASkinForThirtyStars_RefusesWithoutEnough_ChoosesAnOwnedOne()
    {
        GiveStars(35);
        StartGame();
        OpenMenu();
        Assert.True(Host.Click("StoreButton"));
        Assert.Equal("35", TextOf("StarCountStore"));
        // Skin 0 has no price label, as it is owned from the start.
        Assert.Null(Host.Find("Price0"));

        Assert.Contains("[sound] BoughtItem", Heard(() => Host.Click("BuyButton1")));
        // 35 stars less the 30-star skin leaves 5, shown at once in the store.
        Assert.Equal((5, "5"), (Game.StarsCollected, TextOf("StarCountStore")));
        Assert.Null(Host.Find("Price1"));
        Assert.Equal("Hexagon1", ImageOf("BuyButton1"));
        Assert.Equal(("Hexagon1", 1), (HexagonSprite, Game.IndexChooseHexagon));
        Assert.NotNull(Host.Find("Chosen1"));
        Assert.Null(Host.Find("Chosen0"));

        // With only 5 stars the purchase is refused: stars and the chosen skin stay, the price
        // stays, and a NotEnoughText clone is spawned.
        Host.Click("BuyButton2");
        Assert.Equal((5, 1), (Game.StarsCollected, Game.IndexChooseHexagon));
        Assert.NotNull(Host.Find("Price2"));
        Assert.NotNull(Host.Find("NotEnoughText(Clone)"));

        // Choosing an owned skin costs nothing and moves the Chosen mark.
        Host.Click("BuyButton0");
        Assert.Equal(("Hexagon0", 5), (HexagonSprite, Game.StarsCollected));
        Assert.NotNull(Host.Find("Chosen0"));
    }

    [Fact]
    public void BuyingASkin_LowersTheSavedStars_SoTheNextLoadShowsFewer()
    {
        GiveStars(30);
        StartGame();
        OpenMenu();
        Host.Click("StoreButton");
        Assert.True(Host.Click("BuyButton1"));
        // This frame loads the hub that the Home click left pending, after the purchase was made.
        Host.Run(0.1f);

        // Back in the hub and into the game again: the skin is still worn and owned.
        Assert.True(Host.Click("Play"));
        Host.Run(1f);
        Assert.Equal("Hexagon1", HexagonSprite);
        OpenMenu();
        Host.Click("StoreButton");
        Assert.Null(Host.Find("Price1"));
        Assert.NotNull(Host.Find("Price2"));

        Host.Reset();
        StartGame();
        // After the reset the stars read back as 0: 30 given minus the 30-star skin.
        Assert.Equal((0, "0"), (Game.StarsCollected, TextOf("StarCountPlaying")));
    }

    [Fact]
    public void NewPlayer_StartsWithSoundOn()
    {
        // With no saved settings sound is on, so loading the scene already prints the Start sound.
        Assert.Contains("[sound] Start", Heard(StartGame));
        Host.Click("PauseButton");
        Assert.Equal("SoundOnPause", ImageOf("SoundPauseButton"));
        Host.Click("PauseHome");
        Assert.Equal("SoundOn", ImageOf("SoundButton"));
    }

    [Fact]
    public void SoundButtons_MuteAndUnmute_AndTheSettingIsKept()
    {
        StartGame();
        Host.Click("PauseButton");
        Assert.True(Host.Click("SoundPauseButton"));
        Assert.False(User.IsSound);
        Assert.Equal("SoundOffPause", ImageOf("SoundPauseButton"));
        // While muted, the resume click prints no sound line.
        Assert.DoesNotContain("[sound]", Heard(() => Host.Click("PauseResume")));

        Host.Reset();
        // The mute setting survives Host.Reset, so the new load is silent too.
        Assert.DoesNotContain("[sound]", Heard(StartGame));
        OpenMenu();
        Assert.Equal("SoundOff", ImageOf("SoundButton"));
        // The Button sound of this click is printed, so sound is turned back on before that sound
        // plays.
        Assert.Contains("[sound] Button", Heard(() => Host.Click("SoundButton")));
        Assert.True(User.IsSound);
        Assert.Equal("SoundOn", ImageOf("SoundButton"));
    }

    [Fact]
    public void SharePanel_ShowsTheBestOrTheCurrentScore()
    {
        // The best score of 40 is saved before the scene loads, with skin 0 unlocked.
        DataManager.Instance().SaveData(new Data { BestScoreData = 40, UnlockListHexagonData = new List<int> { 0 } });
        StartGame();
        TapShape(Game.BlocksList[0].ShapesList[0]);
        OpenMenu();

        Assert.True(Host.Click("ShareBestButton"));
        Assert.Null(Host.Find("MenuPanel"));
        Assert.Equal("40", TextOf("ScoreShare"));
        Assert.True(Host.Click("ShareHomeButton"));
        Assert.Null(Host.Find("SharePanel"));
        // After the share panel closes, the menu's share buttons can be clicked again; this one
        // shows the current score of 5.
        Assert.True(Host.Click("ShareCurrentButton"));
        Assert.Equal("5", TextOf("ScoreShare"));
    }

    [Fact]
    public void ShapeCollisions_SoundByWhatTheyHit_WithATenthOfASecondCooldown()
    {
        StartGame();
        string shape = Game.BlocksList[0].ShapesList[0].TransformShape.name;
        string Hit(string other, float speed) => Heard(() => Assert.True(Host.Collide(shape, other, speed)));

        Assert.Contains("[sound] Fall", Hit("Hexagon", 2f));
        // The cooldown is shared across what is hit: a Cell0 hit straight after the Fall sound is
        // silent, still silent at 0.05 s, and sounds at 0.12 s.
        Assert.DoesNotContain("[sound]", Hit("Cell0", 2f));
        Host.Run(0.05f);
        Assert.DoesNotContain("[sound]", Hit("Cell0", 2f));
        Host.Run(0.07f);
        Assert.Contains("[sound] WoodFallToWood", Hit("Cell0", 2f));
        Host.Run(0.15f);
        // A speed-1 hit is silent, and the test expects a speed-2 hit straight after it to stay
        // silent too, until 0.15 s later.
        Assert.DoesNotContain("[sound]", Hit("Hexagon", 1f));
        Assert.DoesNotContain("[sound]", Hit("Hexagon", 2f));
        Host.Run(0.15f);
        Assert.Contains("[sound] Fall", Hit("Hexagon", 2f));
    }
}
