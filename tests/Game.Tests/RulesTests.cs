/*
 * Checks the game's rules group by group: block packing, row colours, star milestones, shape maps,
 * prefabs and particles, sprite counting, pooling, events, the controller registry, levels, layout
 * boxes and small UI widgets. Tests that need game assets call Game(), which loads scene 1 and
 * runs one second, then read the GameController singleton. The other tests build bare GameObjects.
 * Sound() sets up the sound and services singletons and points Console at a log so played clips
 * can be counted, and Dispose restores the saved writer after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DemoObserver;
using EVROVIA.Six;
using Six.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the game and the hub rest on, one test a rule group.</summary>
public class RulesTests : SceneTest, IDisposable
{
    /// <summary>
    /// Captured when the test object is built, before any Sound() call redirects Console.Out.
    /// </summary>
    readonly TextWriter console = Console.Out;

    public void Dispose() => Console.SetOut(console);

    static GameController Game()
    {
        Host.LoadScene(1);
        Host.Run(1);
        return Singleton<GameController>.Instance;
    }

    static SettingConfig Setting(int rowsPerColor, params Color[] colors)
    {
        // A fresh settings asset that holds only the band length and band colours these tests set.
        SettingConfig s = ScriptableObject.CreateInstance<SettingConfig>();
        s.RowsPerColor = rowsPerColor;
        s.GameColors = colors;
        return s;
    }

    static void AssertColor(Color expected, Color actual)
    {
        // Only red, green and blue are compared, each to three decimal places, so alpha and
        // rounding in blended colours do not matter.
        Assert.Equal(expected.r, actual.r, 3);
        Assert.Equal(expected.g, actual.g, 3);
        Assert.Equal(expected.b, actual.b, 3);
    }

    /// <summary>Sound and user data, as a clicked MyButton or an UpDownNumber needs; the clips it plays go to the returned log.</summary>
    static StringWriter Sound()
    {
        // The one clip is named Click, the name the later asserts look for in the log.
        new GameObject("Sound", typeof(AudioSource), typeof(Sound)).GetComponent<Sound>().ButtonClips = new[] { new AudioClip { name = "Click" } };
        Singleton<Sound>.FixSingleton();
        Singleton<ServicesManager>.FixSingleton();
        Singleton<ServicesManager>.Instance.InitServices(false, false, false);
        var log = new StringWriter();
        // From here on Console writes go to the returned log, until Dispose puts the saved writer
        // back.
        Console.SetOut(log);
        return log;
    }

    [Fact]
    public void BlockPlacesShapesAtFirstFreeAnchorThenFills()
    {
        Game();
        SettingConfig setting = Setting(10, Color.white);
        // Fifteen cells. The expected positions fit cells 0.5 apart centred on the block: five
        // columns at x -1 to 1 and three rows at y 0.5 to -0.5, with each shape at the centre of
        // the cells it covers.
        var block = new Block(3, 5, setting, 0);
        Vector3 Add(ShapeType type)
        {
            block.AddShapeWithTypeIntoBlock(type);
            return block.ShapesList.Last().TransformShape.localPosition;
        }
        // HORIZONTAL2 takes row 0, columns 0 and 1, so its centre x is (-1 + -0.5) / 2 = -0.75.
        Assert.Equal(new Vector3(-0.75f, 0.5f), Add(ShapeType.HORIZONTAL2));
        // VERTICAL3 takes column 2 down all three rows, so it is centred at (0, 0).
        Assert.Equal(new Vector3(0f, 0f), Add(ShapeType.VERTICAL3));
        // Past the right edge at (0, 3), over the vertical at (1, 0) and (1, 1): placed nowhere.
        block.AddShapeWithTypeIntoBlock(ShapeType.HORIZONTAL4);
        Assert.Equal(2, block.ShapesList.Count);
        // Square4 fills columns 3 and 4 of rows 0 and 1, giving (0.75, 0.25).
        Assert.Equal(new Vector3(0.75f, 0.25f), Add(ShapeType.Square4));
        // VERTICAL2 goes to column 0 of rows 1 and 2, giving (-1, -0.25).
        Assert.Equal(new Vector3(-1f, -0.25f), Add(ShapeType.VERTICAL2));
        // Read row by row: row 0 is full, row 1 lacks column 1, and row 2 lacks columns 1, 3 and
        // 4.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 0, 1, 0, 0 }, block.MapBlock.Cast<int>());
        Assert.Same(block.TransformBlock, block.ShapesList[0].TransformShape.parent);

        // Filling the five free cells covers all 15, and the shapes' cell counts add up to exactly
        // 15.
        block.AddFullRandomShapeIntoBlock();
        Assert.All(block.MapBlock.Cast<int>(), v => Assert.Equal(1, v));
        Assert.Equal(15, block.ShapesList.Sum(s => s.GetCountInShape()));

        // Only free cells are anchors: beside a single cell, an L3 with an empty top-left goes a row down.
        block = new Block(3, 2, setting, 0);
        Add(ShapeType.SINGLE);
        Assert.Equal(new Vector3(0f, -0.25f), Add(ShapeType.L3_RIGHT_TOP));
        // Empty cells of a shape may lie over taken ones.
        block = new Block(3, 2, setting, 0);
        Add(ShapeType.L3_RIGHT_BOT);
        Add(ShapeType.L3_LEFT_TOP);
        // Two three-cell L shapes cover all six cells.
        Assert.Equal(2, block.ShapesList.Count);
        Assert.All(block.MapBlock.Cast<int>(), v => Assert.Equal(1, v));
    }

    [Fact]
    public void RowColourBlendsWithinItsBand()
    {
        Game();
        Color red = new Color(1, 0, 0), green = new Color(0, 1, 0), blue = new Color(0, 0, 1);
        SettingConfig setting = Setting(2, red, green, blue);
        Color At(int indexRow, int column)
        {
            var block = new Block(1, 5, setting, indexRow);
            // Singles take the first free cell in turn, so the last one sits at the requested
            // column and carries that row and column's colour.
            for (int i = 0; i <= column; i++) block.AddShapeWithTypeIntoBlock(ShapeType.SINGLE);
            return block.ShapesList[column].ColorShape;
        }
        AssertColor(red, At(0, 0));
        // Along row 0 the colour moves from red toward green, and column 1 is already an equal
        // mix.
        AssertColor(new Color(0.5f, 0.5f, 0), At(0, 1));
        // Row 2 ends band 0 and starts band 1: the later band wins.
        AssertColor(green, At(2, 0));
        // Row 3 is halfway through band 1, an equal mix of green and blue.
        AssertColor(new Color(0, 0.5f, 0.5f), At(3, 0));
        // The last band blends back to the first colour.
        AssertColor(new Color(0.5f, 0, 0.5f), At(5, 0));
        AssertColor(Color.white, At(7, 0));
    }

    [Fact]
    public void StarEveryTenRows()
    {
        GameController game = Game();
        int Stars() => UnityEngine.Object.FindObjectsOfType<AchievementControl>().Length;
        int stars = Stars();
        // From row 7 the new block brings the row count to 10 or 11, which crosses 10 and adds one
        // star.
        game.IndexRows = 7;
        game.CreateNewBlock();
        Assert.Equal(stars + 1, Stars());
        Assert.Contains(game.IndexRows, new[] { 10, 11 });
        // Starting on a multiple of 10 is no crossing.
        game.IndexRows = 10;
        game.CreateNewBlock();
        Assert.Equal(stars + 1, Stars());
    }

    [Fact]
    public void ShapeMapsHoldTheCellsTheirNamesSay()
    {
        foreach (ShapeType type in Enum.GetValues<ShapeType>())
        {
            // The first digit in the name is the cell count, e.g. L3_RIGHT_TOP gives 3 and Square4
            // gives 4. A name with no digit, such as SINGLE, means one cell.
            Match digit = Regex.Match(type.ToString(), @"\d");
            int cells = digit.Success ? int.Parse(digit.Value) : 1;
            Assert.Equal(cells, ShapeTypeUtil.GetShapeMap(type).Cast<int>().Count(v => v == 1));
        }
    }

    [Fact]
    public void ShapePrefabsAndParticlesFollowTheType()
    {
        Game();
        AssetsController assets = Singleton<AssetsController>.Instance;
        foreach (ShapeType type in Enum.GetValues<ShapeType>())
        {
            string name = type.ToString();
            GameObject prefab = ShapeTypeUtil.GetShapeMapPrefab(type);
            Assert.NotNull(prefab);
            // The prefab must be the AssetsController field named after the type, read by
            // reflection. Square4 alone maps to the field SQUARE4.
            Assert.Same(typeof(AssetsController).GetField(type == ShapeType.Square4 ? "SQUARE4" : name).GetValue(assets), prefab);

            var shape = new Shape(type);
            shape.CreateObject();
            int cells = shape.GetCountInShape();
            // A shape of n cells other than four uses ParticleExplosion plus n, e.g.
            // ParticleExplosion3. Four-cell L4, Z4 and Square4 use ParticleExplosionSquare, and
            // any other four-cell shape, such as HORIZONTAL4, uses ParticleExplosion4.
            string particle = cells != 4 ? "ParticleExplosion" + cells
                : name.StartsWith("L4") || name.StartsWith("Z4") || name == "Square4" ? "ParticleExplosionSquare" : "ParticleExplosion4";
            GameObject played = ShapeTypeUtil.PlayParticleShape(shape);
            // Spawned copies carry Unity's (Clone) suffix.
            Assert.Equal(particle + "(Clone)", played.name);
            // The start colour is looked up in ParticleColors by the shape's sprite index.
            AssertColor(assets.ParticleColors[shape.IndexSprite], played.GetComponent<ParticleSystem>().startColor);
        }

        // An effect goes back to its pool two seconds after each spawn, not only the first.
        GameObject effect = assets.ParticleExplosion1.Spawn();
        Host.Run(2.1f);
        Assert.False(effect.activeSelf);
        // The pool hands back the same object, and this second spawn has to start its own
        // two-second return.
        Assert.Same(effect, assets.ParticleExplosion1.Spawn());
        Host.Run(2.1f);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void SpriteCounterIsSharedAndWrapsPerType()
    {
        Game();
        AssetsController assets = Singleton<AssetsController>.Instance;
        SixBlockSprite five = ScriptableObject.CreateInstance<SixBlockSprite>();
        five.ShapeType = ShapeType.VERTICAL2;
        five.Sprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "V" + i }).ToArray();
        assets.TileSprites = assets.TileSprites.Append(five).ToArray();
        assets.Init();
        assets.IndexSprite = 1;
        // With the shared counter starting at 1, SINGLE gets sprite 2 and the appended VERTICAL2
        // set then gives V3 and V4, so one counter steps before each pick across types.
        Assert.Equal("SINGLE_2", assets.GetSprite(ShapeType.SINGLE).name);
        Assert.Equal("V3", assets.GetSprite(ShapeType.VERTICAL2).name);
        Assert.Equal("V4", assets.GetSprite(ShapeType.VERTICAL2).name);
        // The later picks wrap within each type's set, to 2 and then 0, and the final 0 is left in
        // IndexSprite.
        Assert.Equal("HORIZONTAL2_2", assets.GetSprite(ShapeType.HORIZONTAL2).name);
        Assert.Equal("SINGLE_0", assets.GetSprite(ShapeType.SINGLE).name);
        Assert.Equal(0, assets.IndexSprite);
    }

    [Fact]
    public void PoolReusesRecycledCopies()
    {
        GameObject prefab = Host.MarkPrefab(new GameObject("Pooled"));
        // Spawn returns an active copy placed at the given position, never the marked object
        // itself.
        GameObject a = prefab.Spawn(new Vector3(1, 2, 0), Quaternion.identity);
        Assert.True(a.activeSelf && a != prefab);
        Assert.Equal(new Vector3(1, 2, 0), a.transform.position);
        a.Recycle();
        // Recycling the same copy twice is expected to leave it just inactive.
        a.Recycle();
        Assert.False(a.activeSelf);
        // A recycled copy is reused before a new one is made, and while it is in use the next
        // Spawn gives another copy.
        Assert.Same(a, prefab.Spawn());
        Assert.True(a.activeSelf);
        Assert.NotSame(a, prefab.Spawn());

        var other = new GameObject("NotPooled");
        // Recycling an object that no pool spawned destroys it, which Unity's == reports as null.
        other.Recycle();
        Assert.True(other == null);
    }

    [Fact]
    public void DispatcherPassesEventsToEveryListener()
    {
        var got = new System.Collections.Generic.List<(Component, object)>();
        EventDispatcher.Instance.RegisterListener(EventID.Play, (sender, param) => got.Add((sender, param)));
        EventDispatcher.Instance.RegisterListener(EventID.Play, (sender, param) => got.Add((sender, param)));
        // Both listeners get the single Play post with a null sender, and the Pause post, which
        // has no listener, adds nothing.
        EventDispatcher.Instance.PostEvent(EventID.Play, 5);
        EventDispatcher.Instance.PostEvent(EventID.Pause);
        Assert.Equal(new[] { ((Component)null, (object)5), (null, 5) }, got);

        var sender = new GameObject("Sender").AddComponent<LoadSceneManager>();
        // Posting through a component sends that component as sender. Both listeners record it, so
        // got now holds four entries.
        sender.PostEvent(EventID.Play, "x");
        Assert.Equal(((Component)sender, (object)"x"), got[2]);

        EventDispatcher.Instance.ClearAllListener();
        EventDispatcher.Instance.PostEvent(EventID.Play);
        EventDispatcher.Instance.RegisterListener(EventID.Play, (s, p) => got.Add((s, p)));
        Host.RegisterScene(99, () => { });
        // Loading a scene drops the listener registered just before it, so the next post leaves
        // the count at four.
        Host.LoadScene(99);
        EventDispatcher.Instance.PostEvent(EventID.Play);
        Assert.Equal(4, got.Count);
    }

    [Fact]
    public void ControllersAreKeyedByType()
    {
        // Entries are keyed by type parameter: the two strings share one key and the second
        // replaces the first, while Add<object> files the third apart. A type never added gives
        // null.
        Controllers.Add("first");
        Controllers.Add("second");
        Controllers.Add<object>("third");
        Assert.Equal("second", Controllers.Get<string>());
        Assert.Equal("third", Controllers.Get<object>());
        Assert.Null(Controllers.Get<Uri>());
    }

    [Fact]
    public void LevelsSpanThousandExp()
    {
        // One level spans 1000 experience: 2350 is level 2, within 2000 to 3000, and 999 is still
        // level 0.
        var data = new GlobalData { Experience = 2350 };
        Assert.Equal((2, 2000, 3000), (data.GetLevel(), data.GetMinExp(), data.GetMaxExp()));
        data.Experience = 999;
        Assert.Equal((0, 0, 1000), (data.GetLevel(), data.GetMinExp(), data.GetMaxExp()));
    }

    static RectTransform Rect(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent);
        return (RectTransform)go.transform;
    }

    [Fact]
    public void PortraitAndSquareBoxesSetAnchors()
    {
        RectTransform parent = null, portrait = null, smaller = null, larger = null;
        // The builder runs when scene 99 loads, creating an 800 x 600 parent with one PotraitUI
        // and two SquareBoxUI children stretched over it.
        Host.RegisterScene(99, () =>
        {
            parent = Rect("Parent", null);
            parent.rect = new Rect(0, 0, 800, 600);
            portrait = Rect("Portrait", parent, typeof(PotraitUI));
            smaller = Rect("Smaller", parent, typeof(BoxCollider2D), typeof(SquareBoxUI));
            larger = Rect("Larger", parent, typeof(BoxCollider2D), typeof(SquareBoxUI));
            smaller.GetComponent<SquareBoxUI>().isSquareToSmaller = true;
            smaller.anchorMin = larger.anchorMin = Vector2.zero;
            smaller.anchorMax = larger.anchorMax = new Vector2(1, 1);
        });
        Host.LoadScene(99);

        // The screen is 1080 x 1920: a span of 1080 x 1440 is narrowed to 810 and centred.
        parent.anchorMin = Vector2.zero;
        parent.anchorMax = new Vector2(1, 0.75f);
        // Width is capped at 9/16 of the height: 1440 x 9/16 = 810 of 1080, leaving 135 on each
        // side, which gives anchors 0.125 to 0.875.
        portrait.GetComponent<PotraitUI>().Refresh();
        Assert.Equal(new Vector2(0.125f, 0), portrait.anchorMin);
        Assert.Equal(new Vector2(0.875f, 1), portrait.anchorMax);
        // A 540 x 1920 span is already narrower than 9:16, so the anchors stay full.
        parent.anchorMax = new Vector2(0.5f, 1);
        portrait.GetComponent<PotraitUI>().Refresh();
        Assert.Equal(Vector2.zero, portrait.anchorMin);
        Assert.Equal(new Vector2(1, 1), portrait.anchorMax);
        // A parent inset above the bottom: 1080 x 960 is narrowed to 540, and the anchors are the parent's.
        parent.anchorMin = new Vector2(0, 0.5f);
        parent.anchorMax = new Vector2(1, 1);
        portrait.GetComponent<PotraitUI>().Refresh();
        // 960 x 9/16 = 540, half of 1080, so x runs 0.25 to 0.75.
        Assert.Equal(new Vector2(0.25f, 0), portrait.anchorMin);
        Assert.Equal(new Vector2(0.75f, 1), portrait.anchorMax);

        // The square uses the smaller side of the 800 x 600 rect, 600, so x shrinks by 100 on each
        // side of 800, which gives 0.125 to 0.875.
        smaller.GetComponent<SquareBoxUI>().Refresh();
        Assert.Equal(new Vector2(600, 600), smaller.GetComponent<BoxCollider2D>().size);
        Assert.Equal(new Vector2(0.125f, 0), smaller.anchorMin);
        Assert.Equal(new Vector2(0.875f, 1), smaller.anchorMax);
        larger.GetComponent<SquareBoxUI>().Refresh();
        // The square uses the larger side, 800, so y grows 100 past each edge of 600, which gives
        // -1/6 to 7/6.
        Assert.Equal(new Vector2(800, 800), larger.GetComponent<BoxCollider2D>().size);
        Assert.Equal(new Vector2(0, -1 / 6f), larger.anchorMin);
        Assert.Equal(new Vector2(1, 7 / 6f), larger.anchorMax);
    }

    [Fact]
    public void ToggleButtonShowsOneButton()
    {
        var toggle = new GameObject("Toggle").AddComponent<ToggleButton>();
        toggle.on = new GameObject("On").AddComponent<Button>();
        toggle.off = new GameObject("Off").AddComponent<Button>();
        // The toggle starts off, so the first Toggle turns it on and shows only the on button.
        toggle.Toggle();
        Assert.True(toggle.IsOn && toggle.on.gameObject.activeSelf && !toggle.off.gameObject.activeSelf);
        toggle.Toggle();
        Assert.True(!toggle.IsOn && !toggle.on.gameObject.activeSelf && toggle.off.gameObject.activeSelf);
    }

    [Fact]
    public void TButtonClickFlipsAndSounds()
    {
        StringWriter log = Sound();
        TButton button = new GameObject("TB", typeof(Image), typeof(Button), typeof(TButton)).GetComponent<TButton>();
        button.on = new Sprite { name = "On" };
        button.off = new Sprite { name = "Off" };
        Host.Run(1f / 60);
        // Each click flips IsOn, sets the matching sprite and plays the Click clip, so two clicks
        // leave two log lines.
        Assert.True(Host.Click("TB"));
        Assert.True(button.IsOn);
        Assert.Equal("On", button.GetComponent<Image>().sprite.name);
        Assert.True(Host.Click("TB"));
        Assert.False(button.IsOn);
        Assert.Equal("Off", button.GetComponent<Image>().sprite.name);
        Assert.Equal(2, Regex.Matches(log.ToString(), @"\[sound\] Click").Count);
    }

    [Fact]
    public void UpDownNumberStepsWithinLimits()
    {
        StringWriter log = Sound();
        GameObject go = new GameObject("Number", typeof(Text), typeof(UpDownNumber));
        UpDownNumber number = go.GetComponent<UpDownNumber>();
        string Step(int by)
        {
            number.OnNumberChanged(by);
            return go.GetComponent<Text>().text;
        }
        (number.hasLimit, number.min, number.max, number.number) = (true, 1, 5, 4);
        Assert.Equal("5/5", Step(3));
        Assert.Equal("1/5", Step(-10));
        number.hasLimit = false;
        // With the limit off, the text is the bare number: 1 + 103 = 104.
        Assert.Equal("104", Step(103));
        // 104 - 200 still ends at 1, so the minimum holds without the limit.
        Assert.Equal("1", Step(-200));
        number.max = 0;
        // With max set to 0, a step up leaves the number at 1.
        Step(1);
        Assert.Equal(1, number.Number);
        Assert.Contains("[sound] Click", log.ToString());
    }
}
