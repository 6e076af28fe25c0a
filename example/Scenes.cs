// Plays the engine's part: builds the two scenes in code, as the Unity editor would have saved
// them as scene files (scene 0, the hub; scene 1, the game). Art and sounds are blank
// placeholders with names. Object names are unique so that commands can name them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EVROVIA.Six;
using Six.Data;

/// <summary>
/// Each builder creates a scene's objects and fills their serialized fields by name through Set.
/// Renaming a field in a script makes the matching builder throw ArgumentException when that scene
/// is built.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// World units per shape cell. ShapePrefab uses it for both cell spacing and collider size, so
    /// neighbouring cells of a shape touch edge to edge.
    /// </summary>
    const float CellSize = 0.5f;
    /// <summary>
    /// Number of hexagon skins. It sizes HexagonList and the store's Buy buttons with their skin,
    /// price and chosen arrays, which all use the same index i for one skin.
    /// </summary>
    const int SkinCount = 4;
    /// <summary>
    /// Sprites made for each SixBlockSprite, named by shape and index, for example "Square4_0" to
    /// "Square4_2".
    /// </summary>
    const int SpritesPerTile = 3;

    /// <summary>
    /// Maps scene indices 0 and 1 to their builders. Program calls this before Host.LoadScene(0),
    /// and the hub's Play button loads index 1, so both must be registered first.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene(0, BuildHub);
        Host.RegisterScene(1, BuildGame);
    }

    #region Scene 0: the hub
    static void BuildHub()
    {
        // Obj places objects at z = 0, so the camera at z = -10 sits in front of them. The
        // MainCamera tag is what Camera.main looks for.
        GameObject camera = Obj("HubCamera", null, 0f, 0f, typeof(Camera), typeof(UICamera));
        camera.transform.localPosition = new Vector3(0f, 0f, -10f);
        camera.tag = "MainCamera";

        // Kept in a local so the Play button's listener can call it.
        LoadSceneManager loader = Obj("LoadSceneManager", null, 0f, 0f, typeof(LoadSceneManager)).GetComponent<LoadSceneManager>();
        Obj("SettingUI", null, 0f, 0f, typeof(AudioSource), typeof(SettingUI)).GetComponent<SettingUI>().ClickClip = Clip("Click");
        Obj("Sound", null, 0f, 0f, typeof(AudioSource), typeof(Sound)).GetComponent<Sound>().ButtonClips = new[] { Clip("Click") };

        // The canvas is 750 x 1334 and carries MainUI. Every panel below is a child of it.
        GameObject canvas = UI("Canvas", null, 0f, 0f, 750f, 1334f, typeof(MainUI));
        Transform root = canvas.transform;

        GameObject home = UI("Home", root, 0f, 0f, 750f, 1334f);
        // Play is the only button whose listener the scene sets here. It loads scene 1, the game.
        Btn("Play", home.transform, 0f, 0f, () => loader.LoadScene(1));

        // Tabs are spaced 150 apart starting at x = -300, so i = 0..4 gives -300, -150, 0, 150,
        // 300.
        GameObject tabBar = UI("TabBar", root, 0f, -600f, 750f, 134f);
        // The order matters: SetFields below hands tabButtons[0] to m_BtnHome through
        // tabButtons[4] to m_BtnSetting.
        string[] tabs = { "HomeTab", "ShopTab", "MissionTab", "LeaderBoardTab", "SettingTab" };
        MenuBtn[] tabButtons = new MenuBtn[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            tabButtons[i] = Tab(tabs[i], tabBar.transform, -300f + 150f * i);
        }

        GameObject shop = UI("Shop", root, 0f, 0f, 750f, 1334f);
        Label("ShopTitle", shop.transform, 0f, 500f, "SHOP");
        // The close buttons get no listener from the scene. They are only handed to MainUI through
        // fields at the end.
        Button shopClose = Btn("ShopClose", shop.transform, 300f, 550f, null);
        shop.SetActive(false);

        // The overlay behind the Setting and ComingSoon popups.
        GameObject block = UI("Block", root, 0f, 0f, 750f, 1334f, typeof(Image), typeof(Button));
        // Black at half alpha.
        block.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        block.SetActive(false);

        // MainUI reads child 1 and hides its child 1.
        GameObject setting = UI("Setting", root, 0f, 0f, 600f, 800f, typeof(Image));
        Label("SettingTitle", setting.transform, 0f, 300f, "SETTINGS");
        // Created second, after SettingTitle, so it is Setting's child 1. Its child 1 is
        // MusicOption. Anything new added to Setting must come after it to keep that index.
        GameObject options = UI("SettingOptions", setting.transform, 0f, 0f, 500f, 400f);
        Label("SoundOption", options.transform, 0f, 100f, "Sound");
        Label("MusicOption", options.transform, 0f, -100f, "Music");
        Button settingClose = Btn("SettingClose", setting.transform, 250f, 350f, null);
        setting.SetActive(false);

        GameObject comingSoon = UI("ComingSoon", root, 0f, 0f, 600f, 400f, typeof(Image));
        Label("ComingSoonText", comingSoon.transform, 0f, 0f, "COMING SOON");
        Button comingSoonClose = Btn("ComingSoonClose", comingSoon.transform, 250f, 150f, null);
        comingSoon.SetActive(false);

        // Each name must match a MainUI field exactly or Set throws. All popups and the shop
        // arrive inactive, with only Home and TabBar showing.
        SetFields(canvas.GetComponent<MainUI>(),
            "m_BtnHome", tabButtons[0], "m_BtnShop", tabButtons[1], "m_BtnMission", tabButtons[2],
            "m_BtnLeaderBoard", tabButtons[3], "m_BtnSetting", tabButtons[4],
            "m_BtnComingSoonClose", comingSoonClose, "m_BtnSettingClose", settingClose, "m_BtnShopClose", shopClose,
            "m_Home", home, "m_Shop", shop, "m_Setting", setting, "m_ComingSoon", comingSoon, "m_Block", block);
    }

    /// <summary>A tab: Button and MenuBtn, child 0 the frame Image, its child 0 the icon Image.</summary>
    static MenuBtn Tab(string name, Transform parent, float x)
    {
        // Sized like one tab slot, 150 x 134, at the x it was given within the bar.
        GameObject tab = UI(name, parent, x, 0f, 150f, 134f, typeof(Button), typeof(MenuBtn));
        GameObject frame = UI(name + "Frame", tab.transform, 0f, 0f, 150f, 134f, typeof(Image));
        UI(name + "Icon", frame.transform, 0f, 10f, 80f, 80f, typeof(Image));
        MenuBtn menuBtn = tab.GetComponent<MenuBtn>();
        // Every tab shares the TabOn and TabOff frames, while icon names follow the tab, for
        // example "HomeTabIconOn".
        SetFields(menuBtn, "m_BtnOn", Art("TabOn"), "m_BtnOff", Art("TabOff"),
            "m_IconOn", Art(name + "IconOn"), "m_IconOff", Art(name + "IconOff"));
        return menuBtn;
    }
    #endregion

    #region Scene 1: the game
    static void BuildGame()
    {
        // Obj always sets z to 0, so the camera's full position, including z = -10, is set again
        // on the next line.
        GameObject camera = Obj("GameCamera", null, 0f, 2f, typeof(Camera), typeof(FollowCamera));
        camera.transform.localPosition = new Vector3(0f, 2f, -10f);
        camera.tag = "MainCamera";
        // An orthographic size of 6 shows 6 units above and below the centre, 12 units in all.
        camera.GetComponent<Camera>().orthographicSize = 6f;

        // The Player tag is what DieZone compares against. The hexagon starts at y = 0.85.
        GameObject hexagon = Obj("Hexagon", null, 0f, 0.85f, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D));
        hexagon.tag = "Player";
        hexagon.GetComponent<SpriteRenderer>().sprite = Art("Hexagon0");
        hexagon.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);

        FollowCamera follow = camera.GetComponent<FollowCamera>();
        // Zero offset: the follow camera gets no fixed displacement from the hexagon.
        follow.target = hexagon;
        follow.offset = Vector3.zero;

        // GameController moves the ground under the lowest block.
        GameObject ground = Obj("Ground", null, 0f, -10.5f, typeof(SpriteRenderer), typeof(BoxCollider2D));
        ground.GetComponent<SpriteRenderer>().sprite = Art("Ground");
        ground.GetComponent<BoxCollider2D>().size = new Vector2(3f, 1f);

        // A 30-unit-wide collider at y = -20, 9.5 units below the ground's centre.
        GameObject dieZone = Obj("DieZone", null, 0f, -20f, typeof(BoxCollider2D), typeof(DieZone));
        dieZone.GetComponent<BoxCollider2D>().size = new Vector2(30f, 1f);

        // Starts inactive and is handed to GameController by field.
        GameObject particleTrophy = Obj("ParticleTrophy", null, 0f, 0f, typeof(ParticleSystem));
        particleTrophy.SetActive(false);

        SoundManager sound = Obj("SoundManager", null, 0f, 0f, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        // Field names are built as clip name plus "Clip", for example "TapWoodClip". SoundManager
        // must declare each one or Set throws.
        foreach (string clip in new[] { "Button", "Start", "TapWood", "EndGameAndBack", "Gameover", "TakeStar", "BoughtItem", "Fall", "WoodFallToWood" })
        {
            Set(sound, clip + "Clip", Clip(clip));
        }

        BuildAssets();
        // The three out values are only wired into GameController's fields below.
        BuildGameUI(out GameObject trophy, out GameObject starAchievement, out TextTutorialPos tutorial);

        // Made last so every object its fields point to already exists.
        GameController game = Obj("GameController", null, 0f, 0f, typeof(GameController)).GetComponent<GameController>();
        // SettingConfig is a new instance with its default values, and ShapesTutorial starts as an
        // empty list.
        SetFields(game, "SettingGame", ScriptableObject.CreateInstance<SettingConfig>(), "FollowCameraController", follow,
            "ground", ground, "Hexagon", hexagon, "StarAchievement", starAchievement,
            "TrophyPanel", trophy, "ParticleTrophy", particleTrophy,
            "BackGroundColor", new Color(0.16f, 0.18f, 0.24f), "TextTutorial", tutorial,
            "ShapesTutorial", new List<Transform>());
    }

    static void BuildAssets()
    {
        AssetsController assets = Obj("AssetsController", null, 0f, 0f, typeof(AssetsController)).GetComponent<AssetsController>();
        assets.BLOCK = Host.MarkPrefab(new GameObject("BLOCK"));

        // One shape prefab and one SixBlockSprite are made per enum value. TileSprites is filled
        // in enum order, so TileSprites[i] belongs to types[i].
        ShapeType[] types = (ShapeType[])Enum.GetValues(typeof(ShapeType));
        assets.TileSprites = new SixBlockSprite[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            // The field is named after the enum value, except Square4, whose field is "SQUARE4".
            // An enum value without a matching field makes Set throw.
            Set(assets, types[i] == ShapeType.Square4 ? "SQUARE4" : types[i].ToString(), ShapePrefab(types[i]));
            SixBlockSprite tiles = ScriptableObject.CreateInstance<SixBlockSprite>();
            tiles.ShapeType = types[i];
            tiles.Sprites = new Sprite[SpritesPerTile];
            for (int j = 0; j < SpritesPerTile; j++)
            {
                tiles.Sprites[j] = Art(types[i] + "_" + j);
            }
            assets.TileSprites[i] = tiles;
        }

        foreach (string particle in new[] { "ParticleExplosion1", "ParticleExplosion2", "ParticleExplosion3", "ParticleExplosion4",
            "ParticleExplosion5", "ParticleExplosionSquare", "ParticleHexagon" })
        {
            // Each particle prefab's object name is also the AssetsController field it is stored
            // in.
            Set(assets, particle, Host.MarkPrefab(Obj(particle, null, 0f, 0f, typeof(ParticleSystem), typeof(AutoDestroyParticle))));
        }

        // The two text prefabs are parentless Labels, 300 x 80.
        assets.PointText = Host.MarkPrefab(Label("PointText", null, 0f, 0f, "+5").gameObject);
        assets.NotEnoughText = Host.MarkPrefab(Label("NotEnoughText", null, 0f, 0f, "NOT ENOUGH STARS").gameObject);
        assets.AchievementPrefab = AchievementPrefab();

        // Art makes a new Sprite on every call, so these are different instances from the
        // hexagon's own Hexagon0 sprite. Only the names match.
        assets.HexagonList = new Sprite[SkinCount];
        for (int i = 0; i < SkinCount; i++)
        {
            assets.HexagonList[i] = Art("Hexagon" + i);
        }
        // Three particle colours.
        assets.ParticleColors = new[] { new Color(0.96f, 0.62f, 0.45f), new Color(0.98f, 0.84f, 0.45f), new Color(0.55f, 0.82f, 0.58f) };
        assets.HexaColor = Color.white;
    }

    /// <summary>
    /// One child Cell per 1 in the map, laid out around the shape's centre as Block places shapes:
    /// cell (r, c) of a rows x cols map sits at ((c - (cols - 1) / 2) * 0.5, ((rows - 1) / 2 - r) * 0.5).
    /// </summary>
    static GameObject ShapePrefab(ShapeType type)
    {
        int[,] map = ShapeTypeUtil.GetShapeMap(type);
        // Dimension 0 counts rows and dimension 1 counts columns.
        int rows = map.GetLength(0), cols = map.GetLength(1);
        GameObject shape = Obj(type.ToString(), null, 0f, 0f, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CollisionController));
        // Cells are numbered in row-major order over the 1s only, so names run Cell0, Cell1, and
        // so on, with no gaps.
        int count = 0;
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                // Any value other than 1 leaves that spot empty.
                if (map[r, c] != 1)
                {
                    continue;
                }
                // For a 2 x 3 map, cell (0, 0) lands at x = (0 - 1) * 0.5 = -0.5, y = (0.5 - 0) *
                // 0.5 = 0.25. Cell (1, 2) lands at (0.5, -0.25). The 2f keeps the half: integer (2
                // - 1) / 2 would be 0.
                GameObject cell = Obj("Cell" + count++, shape.transform, (c - (cols - 1) / 2f) * CellSize, ((rows - 1) / 2f - r) * CellSize,
                    typeof(BoxCollider2D), typeof(Cell));
                cell.tag = "Cell";
                cell.GetComponent<BoxCollider2D>().size = new Vector2(CellSize, CellSize);
                Cell script = cell.GetComponent<Cell>();
                // Inner and Outline are each cell's child 0 and child 1. Both start without a
                // sprite.
                script.InnerColorObjects = new[] { Obj("Inner", cell.transform, 0f, 0f, typeof(SpriteRenderer)) };
                script.OutlineColorObject = Obj("Outline", cell.transform, 0f, 0f, typeof(SpriteRenderer));
            }
        }
        return Host.MarkPrefab(shape);
    }

    /// <summary>A numbered star beside the tower with its line across it; the hexagon takes it through the trigger.</summary>
    static GameObject AchievementPrefab()
    {
        GameObject achievement = Obj("Achievement", null, 0f, 0f, typeof(BoxCollider2D), typeof(AchievementControl));
        // The same 0.6 x 0.6 size as the hexagon's collider.
        achievement.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        AchievementControl control = achievement.GetComponent<AchievementControl>();
        // The line starts 2 units to the right of the star.
        control.line = Obj("Line", achievement.transform, 2f, 0f, typeof(LineRenderer)).GetComponent<LineRenderer>();
        control.Text = Obj("Number", achievement.transform, 0f, 0f, typeof(TextMesh)).GetComponent<TextMesh>();
        control.Star = Obj("Star", achievement.transform, 0f, 0f, typeof(SpriteRenderer));
        control.Star.GetComponent<SpriteRenderer>().sprite = Art("Star");
        return Host.MarkPrefab(achievement);
    }

    /// <summary>The Canvas with UIManager's panels, the PauseUI, the GameOverUI and the tutorial text.</summary>
    static void BuildGameUI(out GameObject trophy, out GameObject starAchievement, out TextTutorialPos tutorial)
    {
        // UIManager sits on its own object, not on the canvas. Its methods are bound as listeners
        // below before its fields are filled at the end.
        UIManager ui = Obj("UIManager", null, 0f, 0f, typeof(UIManager)).GetComponent<UIManager>();
        GameObject canvas = UI("Canvas", null, 0f, 0f, 750f, 1334f);
        Transform root = canvas.transform;

        GameObject menu = UI("MenuPanel", root, 0f, 0f, 750f, 1334f);
        Text scoreMenu = Label("ScoreMenu", menu.transform, 0f, 300f, "0");
        Text bestMenu = Label("BestScoreMenu", menu.transform, 0f, 220f, "0");
        Text starsMenu = Label("StarCountMenu", menu.transform, 250f, 600f, "0");
        // Each menu button's persistent listener calls the UIManager method of the same purpose.
        Btn("PlayButton", menu.transform, 0f, 0f, ui.PlayButtonClick);
        Btn("StoreButton", menu.transform, 0f, -150f, ui.StoreButtonClick);
        // Kept so SetFields can give it to UIManager as SoundButtonMenu.
        Button soundMenu = Btn("SoundButton", menu.transform, -300f, -300f, ui.SoundButtonClick);
        Btn("RateButton", menu.transform, -150f, -300f, ui.RateUsButtonClick);
        Btn("LeaderboardButton", menu.transform, 0f, -300f, ui.LeaderboardButtonClick);
        Btn("NoAdsButton", menu.transform, 150f, -300f, ui.NoadsButtonClick);
        Btn("RestoreButton", menu.transform, 300f, -300f, ui.RestorePurchaseButtonClick);
        Btn("RewardVideoButton", menu.transform, -150f, -450f, ui.RewardVideoButtonClick);
        Btn("ShareBestButton", menu.transform, 0f, -450f, ui.ShareBestScoreButtonClick);
        Btn("ShareCurrentButton", menu.transform, 150f, -450f, ui.ShareCurrentScoreButtonClick);
        menu.SetActive(false);

        // One Buy button per skin: its Image shows the skin, with a price badge and a chosen mark.
        GameObject store = UI("StorePanel", root, 0f, 0f, 750f, 1334f);
        Text starsStore = Label("StarCountStore", store.transform, 250f, 600f, "0");
        Btn("StoreHomeButton", store.transform, -300f, 600f, ui.GoHomeButton);
        Image[] skins = new Image[SkinCount];
        GameObject[] prices = new GameObject[SkinCount];
        GameObject[] chosen = new GameObject[SkinCount];
        for (int i = 0; i < SkinCount; i++)
        {
            // A copy per pass, because the lambda captures a variable. Capturing i would make
            // every button pass 4, the value i holds after the loop.
            int index = i;
            // Buttons are 180 apart from x = -270: -270, -90, 90, 270.
            Button buy = Btn("BuyButton" + i, store.transform, -270f + 180f * i, 0f, () => ui.BuyHexagonButtonClick(index));
            // Btn's own Image doubles as the skin picture, starting on the locked art.
            skins[i] = buy.GetComponent<Image>();
            skins[i].sprite = Art("HexagonLocked");
            prices[i] = Label("Price" + i, buy.transform, 0f, -80f, "30").gameObject;
            // The chosen mark, 160 x 160, is a child of its Buy button and starts hidden.
            chosen[i] = UI("Chosen" + i, buy.transform, 0f, 0f, 160f, 160f, typeof(Image));
            chosen[i].GetComponent<Image>().sprite = Art("Chosen");
            chosen[i].SetActive(false);
        }
        store.SetActive(false);

        GameObject playing = UI("PlayingPanel", root, 0f, 0f, 750f, 1334f);
        GameObject transparent = UI("TransparentUI", playing.transform, 0f, 0f, 750f, 1334f, typeof(Image));
        // White at zero alpha: an Image covering the whole panel that shows nothing.
        transparent.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        Text scorePlaying = Label("ScorePlaying", playing.transform, 0f, 550f, "0");
        Text bestPlaying = Label("BestScorePlaying", playing.transform, 0f, 480f, "0");
        // The trophy is a star Image whose child label shows the star count. It goes out to
        // GameController as TrophyPanel.
        trophy = UI("TrophyPanel", playing.transform, -280f, 600f, 80f, 80f, typeof(Image));
        trophy.GetComponent<Image>().sprite = Art("Star");
        Text starsPlaying = Label("StarCountPlaying", trophy.transform, 80f, 0f, "0");
        Btn("PauseButton", playing.transform, 300f, 600f, ui.PausePlayingButtonClick);
        playing.SetActive(false);

        GameObject share = UI("SharePanel", root, 0f, 0f, 750f, 1334f);
        Text scoreShare = Label("ScoreShare", share.transform, 0f, 200f, "0");
        Btn("ShareButton", share.transform, 0f, -100f, ui.ShareButtonClick);
        Btn("ShareHomeButton", share.transform, 0f, -250f, ui.HomeSharePanelButtonClick);
        share.SetActive(false);

        // The pause UI returns its star label and sound button through out parameters for
        // UIManager's fields.
        PauseUI pauseUI = BuildPauseUI(root, ui, out Text starsPause, out Button soundPause);
        BuildGameOverUI(root);

        // Starts hidden and goes out to GameController as StarAchievement.
        starAchievement = UI("StarAchievement", root, 0f, 0f, 80f, 80f, typeof(Image));
        starAchievement.GetComponent<Image>().sprite = Art("Star");
        starAchievement.SetActive(false);

        // GameController shows this over the first tutorial shape and relabels its "TAP!".
        GameObject tutorialText = UI("TextTutorial", root, 0f, 0f, 200f, 80f, typeof(TextTutorialPos));
        Label("TutorialText", tutorialText.transform, 0f, 0f, "TAP!");
        tutorialText.SetActive(false);
        // The tutorial's component is handed out. Its "TAP!" label is the TextTutorial object's
        // child 0.
        tutorial = tutorialText.GetComponent<TextTutorialPos>();

        // Two 10 x 10 markers at the canvas centre, passed to UIManager as testPos and testPos2.
        GameObject testPos = UI("TestPos", root, 0f, 0f, 10f, 10f);
        GameObject testPos2 = UI("TestPos2", root, 0f, 0f, 10f, 10f);
        GameObject cover = UI("CoverPanel", root, 0f, 0f, 750f, 1334f, typeof(Image));
        // Black at zero alpha, and left active.
        cover.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);

        // PausePanel is the PauseUI object's child 0, the same panel PauseUI reads. The skins,
        // prices and chosen arrays share one index per skin.
        SetFields(ui, "Canvas", canvas,
            "MenuPanel", menu, "ScoreMenuText", scoreMenu, "BestScoreMenuText", bestMenu, "CoverPanel", cover,
            "StarCountTextMenu", starsMenu, "SoundOn", Art("SoundOn"), "SoundOff", Art("SoundOff"), "SoundButtonMenu", soundMenu,
            "StorePanel", store, "StarCountTextStore", starsStore, "HexagonInStore", skins, "PriceObject", prices, "ChooseObjects", chosen,
            "PlayingPanel", playing, "ScorePlayingText", scorePlaying, "BestScorePlayingText", bestPlaying,
            "StarCountTextPlaying", starsPlaying, "TransparentUI", transparent,
            "pauseUI", pauseUI, "PausePanel", pauseUI.transform.GetChild(0).gameObject, "StarCountTextPause", starsPause,
            "SoundOnPause", Art("SoundOnPause"), "SoundOffPause", Art("SoundOffPause"), "SoundButtonPause", soundPause,
            "SharePanel", share, "ScoreShare", scoreShare, "testPos", testPos, "testPos2", testPos2);
    }

    /// <summary>
    /// PauseUI's layout as its Init reads it: child 0 the panel, the panel's child 2 the content,
    /// the content's child 1 the six buttons and its child 2 the Close button. UIManager's pause
    /// panel is the same panel, with its own Sound button after the content.
    /// </summary>
    static PauseUI BuildPauseUI(Transform root, UIManager ui, out Text stars, out Button sound)
    {
        // Panel children are, in order: PauseBackground 0, PauseTitle 1, PauseContent 2,
        // SoundPauseButton 3.
        GameObject pause = UI("PauseUI", root, 0f, 0f, 750f, 1334f, typeof(PauseUI));
        GameObject panel = UI("PausePanel", pause.transform, 0f, 0f, 750f, 1334f);
        UI("PauseBackground", panel.transform, 0f, 0f, 750f, 1334f, typeof(Image)).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
        Label("PauseTitle", panel.transform, 0f, 450f, "PAUSED");
        GameObject content = UI("PauseContent", panel.transform, 0f, 0f, 600f, 800f, typeof(Image));
        // Must stay first in content so that PauseButtons is child 1 and PauseClose is child 2.
        stars = Label("StarCountPause", content.transform, 200f, 350f, "0");
        GameObject buttons = UI("PauseButtons", content.transform, 0f, 0f, 500f, 600f);
        // Array order is child order, so PauseHome is index 5.
        string[] names = { "PauseResume", "PauseRestart", "PauseHelp", "PauseSound", "PauseLevelSelect", "PauseHome" };
        for (int i = 0; i < names.Length; i++)
        {
            // The scene's listener on Home is UIManager's; PauseUI adds the scene load to it.
            Btn(names[i], buttons.transform, 0f, 250f - 100f * i, i == 5 ? ui.HomePauseButtonClick : null);
        }
        Btn("PauseClose", content.transform, 250f, 350f, null);
        // Added after the content, which makes it the panel's child 3.
        sound = Btn("SoundPauseButton", panel.transform, -150f, -500f, ui.SoundPauseButtonClick);
        SetFields(pause.GetComponent<PauseUI>(), "m_SoundOn", Art("PauseSoundOn"), "m_SoundOff", Art("PauseSoundOff"));
        return pause.GetComponent<PauseUI>();
    }

    static void BuildGameOverUI(Transform root)
    {
        GameObject gameOver = UI("GameOverUI", root, 0f, 0f, 750f, 1334f, typeof(GameOverUI));
        // Both the block and the panel start inactive. The GameOverUI object itself stays active.
        GameObject block = UI("GameOverBlock", gameOver.transform, 0f, 0f, 750f, 1334f, typeof(Image));
        block.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
        block.SetActive(false);
        GameObject panel = UI("GameOverPanel", gameOver.transform, 0f, 0f, 600f, 800f, typeof(Image));
        Label("GameOverScoreLabel", panel.transform, 0f, 300f, "score");
        Text score = Label("GameOverScore", panel.transform, 0f, 220f, "0");
        Label("GameOverBestLabel", panel.transform, 0f, 140f, "best");
        Text best = Label("GameOverBest", panel.transform, 0f, 60f, "0");
        Text level = Label("GameOverLevel", panel.transform, -250f, -60f, "0");
        Text levelComplete = Label("GameOverLevelComplete", panel.transform, 0f, -140f, "0");
        // The bar is 400 wide, so the m_ProgressMoveX bounds of -200 and 200 below are its left
        // and right edges measured from its centre.
        GameObject progress = UI("GameOverProgressBar", panel.transform, 0f, -60f, 400f, 30f, typeof(Image));
        Button home = Btn("GameOverHome", panel.transform, -150f, -300f, null);
        Button next = Btn("GameOverNext", panel.transform, 150f, -300f, null);
        panel.SetActive(false);
        SetFields(gameOver.GetComponent<GameOverUI>(), "m_Block", block, "m_Panel", panel, "m_HomeBtn", home, "m_NextBtn", next,
            "m_ScoreTxt", score, "m_BestTxt", best, "m_LevelTxt", level, "m_LevelCompleteTxt", levelComplete,
            "m_ProgressBar", (RectTransform)progress.transform, "m_ProgressMoveX", new Vector2(-200f, 200f));
    }
    #endregion

    #region Helpers
    /// <summary>Sets a field, private or inherited, as the inspector does for [SerializeField] fields.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField on a derived type does not return its bases' private fields, so the loop asks
        // each type in the chain for its own fields. The nearest declaration wins when a name
        // repeats.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, flags);
            if (info != null)
            {
                // FieldInfo.SetValue throws ArgumentException when the value's type does not fit
                // the field.
                info.SetValue(target, value);
                return;
            }
        }
        // Reached only after every base type has been checked.
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    /// <summary>Set for each pair of field name and value.</summary>
    static void SetFields(object target, params object[] namesAndValues)
    {
        // Arguments go name, value, name, value. An odd count makes index i + 1 go out of range,
        // and a name that is not a string throws InvalidCastException.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            Set(target, (string)namesAndValues[i], namesAndValues[i + 1]);
        }
    }

    static GameObject Obj(string name, Transform parent, float x, float y, params Type[] components)
    {
        // The GameObject constructor adds every listed component type.
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            // Parenting comes before the position, so x and y are local to the parent. A null
            // parent leaves the object at the scene root.
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>A UI object: a RectTransform of the given size and the components.</summary>
    static GameObject UI(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
    {
        // RectTransform goes first in the component list, so it is the Transform the object gets.
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        GameObject go = Obj(name, parent, x, y, all);
        RectTransform rect = (RectTransform)go.transform;
        // anchoredPosition is set to the same x and y as localPosition.
        rect.anchoredPosition = new Vector2(x, y);
        // The rect is centred on the pivot. A width of 750 spans x from -375 to 375.
        rect.rect = new Rect(-width / 2f, -height / 2f, width, height);
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y, string text)
    {
        // Every label is 300 x 80, whatever its text.
        Text label = UI(name, parent, x, y, 300f, 80f, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A Button with its Image; the listener, when given, is the one the scene sets.</summary>
    static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        // Every button is 140 x 100, with an Image beside the Button.
        Button button = UI(name, parent, x, y, 140f, 100f, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null)
        {
            // Added as a persistent listener, as one saved in the scene would be. A null listener
            // adds nothing.
            button.onClick.AddPersistentListener(onClick);
        }
        return button;
    }

    static Sprite Art(string name)
    {
        // Only the name is set, and each call returns a new instance.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
    #endregion
}
