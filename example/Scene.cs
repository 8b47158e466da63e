// The scene Unity would load, built in code: the objects, the game's components on them, their fields
// set as the scene file sets them and the buttons wired. Then what a player does: click, tap, wait, look.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TallaFen.Tools.Shop;
using TallaFen.Tools.Shop.View;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the game's scene in code and then acts as the player on it. Build must run first: Click
/// and Screen search from Root, which stays null until then.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Root is the top object of the last scene Build made, and every search in Click and Screen
    /// starts from it.
    /// </summary>
    public static GameObject Root { get; private set; }

    // The int a button's onClick passes to its handler (level and challenge buttons).
    static readonly Dictionary<Button, int> sArgs = new Dictionary<Button, int>();
    /// <summary>
    /// O is shorthand for the zero vector. It serves as a local position and as the two vector
    /// arguments of each path data built below.
    /// </summary>
    static readonly Vector3 O = Vector3.zero;

    // Builds the whole scene under an inactive root, then activates it (every Awake before any Start).
    public static void Build()
    {
        // Buttons from an earlier build would otherwise keep their ints here, and Click and Screen
        // would still look them up.
        sArgs.Clear();
        GameObject root = Root = new GameObject("Scene");
        // Components are added while the root is inactive, so none of them runs before every field
        // below is set.
        root.SetActive(false);
        Transform r = root.transform;

        GameObject mgr = Go("GameMgr", r);
        GameMgr gm = mgr.AddComponent<GameMgr>();
        TutorialController tut = mgr.AddComponent<TutorialController>();
        tut.m_PauseDistances = new[] { 60f, 180f, 300f, 420f };

        // The ball: physics and shadow on it, the rolling model on its child.
        GameObject ball = Go("Ball", r, new Vector3(0f, 0.5f, 0f));
        // One BallHero is shared by the ball, GameMgr and the tutorial, so all three read and
        // write the same hero.
        BallHero hero = gm.m_Hero = tut.m_Hero = ball.AddComponent<BallHero>();
        hero.m_Speed = new Vector3(6f, 0f, -80f);
        hero.m_Rigidbody = ball.AddComponent<Rigidbody>();
        // With a kinematic body, the physics step applies no gravity or forces to the ball; only a
        // change of its transform moves it.
        hero.m_Rigidbody.isKinematic = true;
        ball.AddComponent<BoxCollider>();
        GameObject model = Go("Model", ball.transform);
        hero.m_Child = model.transform;
        hero.m_MeshFilter = MeshOf(model, Vector3.one);
        hero.m_Renderer = Rend(model, "Ball");
        // The shadow and the tail hang on the ball itself, not on the model, so they take the
        // ball's position but not the model's own transform.
        hero.m_ShadowRenderer = Add<SpriteRenderer>("Shadow", ball.transform);
        hero.m_Tail = Add<ParticleSystem>("Tail", ball.transform);
        hero.m_CollideEffect = Effect<BonusCoinEffect>("CollideEffect", r);
        // The collide effect gets a ParticleSystemRenderer on the same object as its
        // ParticleSystem, stored on the effect for its own use.
        hero.m_CollideEffect.m_Renderer = hero.m_CollideEffect.gameObject.AddComponent<ParticleSystemRenderer>();
        gm.m_HeroController = ball.AddComponent<BallController>();
        gm.m_HeroController.m_Target = hero;
        TrailMgr trails = ball.AddComponent<TrailMgr>();
        trails.m_NormalTrail = Add<ParticleSystem>("NormalTrail", ball.transform);
        trails.m_FireBallTrail = Add<ParticleSystem>("FireBallTrail", ball.transform);

        GameObject camGo = Go("Camera", r, new Vector3(0f, 14f, 24f));
        camGo.transform.localEulerAngles = new Vector3(20f, 0f, 0f);
        Camera cam = camGo.AddComponent<Camera>();
        gm.m_CameraController = camGo.AddComponent<FreeLookCam>();
        // The free look camera is pointed at the ball's transform, not at the rolling model under
        // it.
        gm.m_CameraController.SetTarget(ball.transform);
        gm.m_ObjectFollowCamera = Go("Follow", camGo.transform).transform;
        SceneMgr sm = Add<SceneMgr>("SceneMgr", r);
        sm.m_Camera = cam;
        sm.m_BlurEffect = camGo.AddComponent<MotionBlur>();
        // Screen tells the theme apart only by exact equality of m_CameraColor with the camera's
        // background, so the two sky colours must stay distinct. The night theme names "Ball
        // (10)", the Moon ball built by BuildShop, as one of its invalid balls.
        sm.m_GraphicConfigs = new[] { Theme("Day", new Color(0.6f, 0.8f, 1f, 1f)), Theme("Night", new Color(0.1f, 0.1f, 0.3f, 1f), "Ball (10)") };
        Add<RoundMgr>("RoundMgr", r);
        Add<ShopScreenShotUtil>("ScreenShot", r).captureCamera = cam;
        gm.m_CaptureScore = Add<TextMesh>("CaptureScore", r);
        gm.m_FireworkBlue = Add<ParticleSystem>("FireworkBlue", r).gameObject;
        gm.m_FireworkBlue.SetActive(false);
        // Both result sprites go to GameMgr; each is known only by its name, as every Sprite here
        // is.
        gm.m_LevelEndSprite = new Sprite("LevelFailed");
        gm.m_LevelWinSprite = new Sprite("LevelWon");
        gm.m_ShopFontCN = new Font("FontCN");

        AudioMgr audio = Add<AudioMgr>("Audio", r);
        // GetFields returns only public fields, so any public AudioSource field of AudioMgr gets a
        // child source. The child is named after the field minus its first two characters: a field
        // m_X gets a child called X.
        foreach (FieldInfo f in typeof(AudioMgr).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(audio, Add<AudioSource>(f.Name.Substring(2), audio.transform));
        // Three coin clips; which one plays is up to AudioMgr.
        audio.m_CoinAudioClips = new[] { new AudioClip("Coin1"), new AudioClip("Coin2"), new AudioClip("Coin3") };

        GameObject sp = Go("Spawner", r);
        EdgeSpawner spawner = gm.m_Spawner = sp.AddComponent<EdgeSpawner>();
        spawner.m_Hero = ball.transform;
        spawner.m_Mgr = sp.AddComponent<LevelObjectsMgr>();
        BuildPool(spawner.m_Pool = sp.AddComponent<ModulePool>(), r);
        // The path templates live under the spawner, active and outside the inactive Prefabs
        // object that BuildPool makes.
        BuildLevels(spawner.m_LevelGenerator = sp.AddComponent<LevelGenerator>(), Go("PathTemplates", sp.transform).transform);

        // The UI is built before the shop, so BuildShop's canvas comes after the UI canvas under
        // the scene and Screen lists its panels later.
        BuildUI(gm, tut, Ui("Canvas", r), cam);
        BuildShop(gm, Add<Shop>("Shop", r));

        root.SetActive(true);
    }

    //--------------------------------------------------------------------------------
    // The road: the pool's templates (prefabs, kept under an inactive object) and the level templates.

    static void BuildPool(ModulePool p, Transform scene)
    {
        // The scene's own first tile, under the ball, with an edge on each side as the spawner puts them.
        p.m_StartTile = TileOf("StartTile", scene, RoadType.Normal, null, 16f, 0f);
        // Each edge is 4.25 wide and centred 10.625 from the middle, so its inner face lies at
        // 10.625 - 2.125 = 8.5. That is just past the 16 wide road's side at 8. At 204 long it
        // spans the first tile.
        Box(Tagged("Edge", scene, new Vector3(10.625f, 0.5f, 0f)), new Vector3(4.25f, 10f, 204f), true);
        Box(Tagged("Edge", scene, new Vector3(-10.625f, 0.5f, 0f)), new Vector3(4.25f, 10f, 204f), true);

        GameObject prefabs = Go("Prefabs", scene);
        // Templates under an inactive object take no part in play; only what the pool makes from
        // them does.
        prefabs.SetActive(false);
        Transform t = prefabs.transform;
        // The normal tile's trigger is tagged "Tile", 16 wide and 203.9826 long, a hair under the
        // 204 the edges use.
        p.m_TileTemplate = TileOf("Tile", t, RoadType.Normal, "Tile", 16f, 203.9826f);
        // A narrow tile is 6.75 wide and 40 long, so four to six of them fill one path of about
        // 200.
        p.m_NarrowTileTemplate = TileOf("NarrowTile", t, RoadType.Narrow, "Tile", 6.75f, 40f);
        // The level's finish line: a short Win trigger that the ball (1 deep) meets where the percent's count ends,
        // 20 short of the end tile's centre (the level's length).
        p.m_EndTileTemplate = TileOf("EndTile", t, RoadType.Normal, "Win", 16f, 4f);
        // GetChild(0) is the Win trigger because TileOf gives a tile no other child. Placing it at
        // 17.5 centres the 4 deep trigger from 15.5 to 19.5.
        p.m_EndTileTemplate.transform.GetChild(0).localPosition = new Vector3(0f, 0f, 17.5f);
        p.m_NormalPathTemplate = Add<NormalPath>("NormalPath", t);
        p.m_NarrowPathTemplate = Add<NarrowPath>("NarrowPath", t);
        p.m_DoubleNarrowPathTemplate = Add<DoubleNarrowPath>("DoubleNarrowPath", t);
        p.m_EndPathTemplate = Add<EndPath>("EndPath", t);
        RampPath ramp = p.m_RampPathTemplate = Add<RampPath>("RampPath", t);
        // The ramp's bonus area is a trigger tagged "RampPath", 16 wide, 4 high and 6 deep, lifted
        // 1 above the path.
        GameObject bonus = Tagged("RampPath", ramp.transform, new Vector3(0f, 1f, 0f));
        Box(bonus, new Vector3(16f, 4f, 6f), true);
        ramp.m_BonusCoinTrans = bonus.transform;
        ramp.m_BonusCoinRenderer = Rend(bonus, "BonusCoin");
        BrokenNarrowPath broken = p.m_BrokenNarrowPathTemplate = Add<BrokenNarrowPath>("BrokenNarrowPath", t);
        // The broken narrow path's collider is tagged "Edge", so the ball meets it as it meets a
        // road's edge. Its mesh bounds are 6.75 by 40 by 40, one narrow tile's width and length.
        broken.m_BrokenPathCollider = MeshTrigger(Tagged("Edge", broken.transform, O), new Vector3(6.75f, 40f, 40f));
        p.m_LeftAlternateWallTemplate = Wall("LeftWall", t, WallType.Alternate, Side.Left);
        p.m_RightAlternateWallTemplate = Wall("RightWall", t, WallType.Alternate, Side.Right);
        // The parallel wall takes Side.Left, as Par below also does, so Side does not tell
        // parallel walls apart.
        p.m_ParallelWallTemplate = Wall("ParallelWall", t, WallType.Parallel, Side.Left);
        // The coin template is tagged and named "Doll"; Pickup uses one string for both.
        p.m_CoinTemplate = Pickup<Coin>("Doll", t);
        p.m_StarTemplate = Pickup<Star>("Star", t);
        p.m_BirdTemplate = Add<Animator>("Bird", t).gameObject.AddComponent<Bird>();
        // A bird template with an Animator and a speed of 40 set on it.
        p.m_BirdTemplate.m_Speed = 40f;
        // Nothing falls here, so a road's edges are what end a round: each reaches out past where the ball can be
        // on the road before (the 16 wide road, a lane), so that a ball off the road always meets one.
        p.m_EdgeColliderTemplate = MeshTrigger(Tagged("Edge", t, new Vector3(0f, 0.5f, 0f)), new Vector3(4.25f, 10f, 1f)).gameObject.AddComponent<EdgeCollider>();
        p.m_CoinEffectTemplate = Effect<CoinEffect>("CoinEffect", t);
        p.m_StarEffectTemplate = Effect<StarEffect>("StarEffect", t);
        // Three effect templates, each a ParticleSystem object with its effect component beside
        // it.
        p.m_GetCoinEffectTemplate = Effect<GetCoinEffect>("GetCoinEffect", t);
    }

    // Template names are the ones the level rows of src/Resources name. GameMgr builds one path per 200
    // units the ball rolls, so each template's road is about 200 long: one 204 tile, or 4 to 6 narrow tiles
    // of 40. Walls and stars lie within it (z from the path's start, x from the road's centre), the walls (12 deep)
    // from 80 to 150, so that a ball coming off a lane can steer round the first and reach a lane after the last.
    static void BuildLevels(LevelGenerator g, Transform t)
    {
        // The start section is one normal tile with 3 coins, no star and no walls.
        g.m_StartTemplate = Sections(t, ("Start", Road(Normal(), 1, 3, null)));
        g.m_SimpleTemplates = Sections(t,
            ("Simple1", Road(Normal(), 1, 3, null, Alt(5f, 100f), Alt(-5f, 145f))),
            ("Simple2", Road(new NarrowPathData(RoadType.Narrow, O, O) { m_ShortestTileCount = 4, m_MinX = -0.5f, m_MaxX = 0.5f }, 6, 2, null)),
            ("Simple3", Road(Normal(), 1, 3, null, Par(6.5f, 120f), Par(-6.5f, 120f))));
        g.m_NormalTemplates = Sections(t,
            ("Normal1", Road(Normal(), 1, 4, new StarData(new Vector3(0f, 0f, 60f), 1), Alt(5f, 100f), Alt(-5f, 145f))),
            ("Normal2", Road(new ReversedPathData(RoadType.Normal, O, O, 0), 1, 4, new StarData(new Vector3(-1f, 0f, 60f), 2),
                Alt(5f, 85f), Alt(-5f, 115f), Alt(5f, 145f))),
            ("Normal3", Road(Normal(), 1, 4, new StarData(new Vector3(0f, 0f, 50f), 3), Par(6.5f, 85f), Par(-6.5f, 85f), Alt(5f, 140f))),
            ("Normal4", Road(Lanes(new DoubleNarrowPathData(RoadType.DoubleNarrow, O, O)), 6, 0, null)));
        g.m_HardTemplates = Sections(t,
            ("Hard1", Road(Normal(), 1, 5, null, Alt(5f, 80f), Alt(-5f, 103f), Alt(5f, 126f), Alt(-5f, 150f))),
            ("Hard2", Road(Lanes(new BrokenNarrowPathData(RoadType.BrokenNarrow, O, O) { m_MinBrokenTileCount = 2, m_MaxBrokenTileCount = 3 }), 6, 0, null)),
            ("Hard3", Road(new RampPathData(RoadType.Ramp, O, O, 0)
                {
                    m_BonusPathSettings = new PathSettings { m_HeroSpeed = -120f, m_RoatationX = 384.5f },
                    m_BonusData = new BonusData { m_MinX = -2f, m_MaxX = 2f, m_MinZ = -150f, m_MaxZ = -60f }
                }, 1, 4, new StarData(new Vector3(0f, 0f, 40f), 0), Alt(5f, 140f))),
            ("Hard4", Road(new ReversedPathData(RoadType.Normal, O, O, 0), 1, 5, null,
                Par(6.5f, 80f), Par(-6.5f, 80f), Alt(5f, 115f), Par(6.5f, 150f), Par(-6.5f, 150f))));
        // One end tile: the ball wins at its finish line.
        g.m_LevelEndTemplate = Sections(t, ("End", Road(new EndPathData(RoadType.Normal, O, O) { m_ShortestTileCount = 1 }, 1, 0, null)))[0];
        // The tutorial section is two normal tiles with no coins, walls or star.
        g.m_TutorialTempalte = Sections(t, ("Tutorial", Road(Normal(), 2, 0, null)))[0];
        // m_RampPathBak is set to the same template object as the first start section.
        g.m_RampPathBak = g.m_StartTemplate[0].m_Template;
    }

    /// <summary>
    /// A plain normal path: exactly PathData, which Sections maps to GeneralPathTemplate.
    /// </summary>
    static PathData Normal() { return new PathData(RoadType.Normal, O, O, 0, default(PathSettings)); }
    /// <summary>
    /// Coins(3) places 3 coins with x from -6 to 6; Lanes narrows this to -2 to 2.
    /// </summary>
    static CoinData Coins(int n, float spread = 6f) { return new CoinData(0) { m_CoinCount = n, m_MinX = -spread, m_MaxX = spread }; }

    // Two lanes far enough apart that the inner edge of one (0.5 off its tile, 4.25 wide) does not reach the other,
    // and near enough that a ball from either lane can reach a narrow strip and back.
    static T Lanes<T>(T d) where T : DoubleNarrowPathData
    {
        // Two lanes at 6.05 each have their tile's inner side at 6.05 - 3.375 = 2.675. An edge 0.5
        // off it and 4.25 wide runs from 2.175 to -2.075, short of the other lane's side at
        // -2.675.
        d.m_ShortestTileCount = 4;
        d.m_LeftMinX = -6.2f; d.m_LeftMaxX = -6.05f; d.m_RightMinX = 6.05f; d.m_RightMaxX = 6.2f;
        d.m_LeftCoinData = Coins(2, 2f);
        d.m_RightCoinData = Coins(2, 2f);
        return d;
    }
    /// <summary>
    /// The side follows the sign of x: a wall right of centre is Side.Left, and x 0 or less gives
    /// Side.Right.
    /// </summary>
    static WallData Alt(float x, float z) { return new WallData(new Vector3(x, 0f, z), WallType.Alternate, x > 0 ? Side.Left : Side.Right); }
    /// <summary>
    /// Par always gives Side.Left, whatever x is.
    /// </summary>
    static WallData Par(float x, float z) { return new WallData(new Vector3(x, 0f, z), WallType.Parallel, Side.Left); }

    /// <summary>
    /// Road fills the fields every section shares and returns the same object typed as passed in,
    /// so callers keep the subclass.
    /// </summary>
    static T Road<T>(T d, int tiles, int coins, StarData star, params WallData[] walls) where T : PathData
    {
        d.m_TileCount = tiles;
        // Coins is called even for 0, so m_CoinData is never null here; m_WallData is an empty
        // array when no walls are passed.
        d.m_CoinData = Coins(coins);
        d.m_WallData = walls;
        d.StarData = star;
        return d;
    }

    // One template object a path: the PathTemplate subclass that holds that kind of data.
    static LevelSection[] Sections(Transform parent, params (string name, PathData data)[] list)
    {
        // Each entry gets its own child object under parent, in the order listed.
        return list.Select(e =>
        {
            Type dt = e.data.GetType();
            // Any other data type maps to a template by name, so RampPathData becomes
            // RampPathTemplate. The lookup uses the bare name in the data type's assembly, so it
            // finds the template only if that class has no namespace.
            Type tt = dt == typeof(PathData) ? typeof(GeneralPathTemplate) : dt.Assembly.GetType(dt.Name.Replace("Data", "Template"));
            PathTemplate t = (PathTemplate)Go(e.name, parent).AddComponent(tt);
            // The data goes into the template's m_PathData field by reflection because its
            // declared type differs between template classes.
            tt.GetField("m_PathData").SetValue(t, e.data);
            // Integer division spreads the percent evenly: 4 sections get 25 each, 3 get 33 each
            // (99 in all), and 1 gets 100.
            return new LevelSection { m_Template = t, m_ProbabilityPercent = 100 / list.Length };
        }).ToArray();
    }

    static GraphicConfig Theme(string name, Color sky, params string[] invalidBalls)
    {
        // Material names join the theme's name and a part, as in "DayTile" or "NightWall". Screen
        // strips "Tile" from the tile material's name to print the theme.
        return new GraphicConfig
        {
            m_TileMaterial = new Material(name + "Tile"), m_NarrowTileMaterial = new Material(name + "NarrowTile"),
            m_AlternateWallMaterial = new Material(name + "Wall"), m_ParallelWallMaterial = new Material(name + "ParallelWall"),
            m_FogColor = sky, m_AmbientEquatorColor = sky, m_SkyColor = sky, m_CameraColor = sky, m_InvalidBallNames = invalidBalls
        };
    }

    static Tile TileOf(string name, Transform parent, RoadType type, string trigger, float width, float length)
    {
        // The tile's renderer sits on the tile object and uses a material named like the tile.
        GameObject g = Go(name, parent);
        Tile tile = g.AddComponent<Tile>();
        tile.m_Type = type;
        Rend(g, name);
        // A null trigger, as for StartTile, leaves the tile with no child; otherwise the trigger
        // is a tagged child 1 high with the given width and length.
        if (trigger != null) Box(Tagged(trigger, g.transform, O), new Vector3(width, 1f, length), true);
        return tile;
    }

    static Obstacle Wall(string name, Transform parent, WallType type, Side side)
    {
        // The object is created with the name "Obstacle" as its tag and renamed next, so walls
        // differ by name but share one tag.
        GameObject g = Tagged("Obstacle", parent, new Vector3(0f, 1.5f, 0f));
        g.name = name;
        Obstacle wall = g.AddComponent<Obstacle>();
        wall.m_WallType = type;
        wall.m_Side = side;
        // The wall is a solid box, not a trigger: 6 wide, 3 high and 12 deep. Lifted 1.5, it spans
        // 0 to 3 in height.
        Box(g, new Vector3(6f, 3f, 12f), false);
        Rend(g, name);
        wall.m_ShadowRenderer = Add<SpriteRenderer>("Shadow", g.transform);
        return wall;
    }

    static T Pickup<T>(string tag, Transform parent) where T : Component
    {
        // Name and tag are both the given string, so the pickups are told apart by tag.
        GameObject g = Tagged(tag, parent, new Vector3(0f, 0.5f, 0f));
        // The pickup trigger is 1.5 wide and high and 8 long along the road.
        Box(g, new Vector3(1.5f, 1.5f, 8f), true);
        Rend(g, tag);
        return g.AddComponent<T>();
    }

    static T Effect<T>(string name, Transform parent) where T : Component
    {
        // The effect component is added beside a fresh ParticleSystem on a child of parent.
        return Add<ParticleSystem>(name, parent).gameObject.AddComponent<T>();
    }

    //--------------------------------------------------------------------------------
    // The UI: each panel a direct child of the Canvas, hidden (scaled to 0) until shown.

    static void BuildUI(GameMgr gm, TutorialController tut, GameObject canvasGo, Camera cam)
    {
        // The canvas is given the scene camera as its worldCamera.
        Canvas canvas = gm.m_UICanvas = canvasGo.AddComponent<Canvas>();
        canvas.worldCamera = cam;
        Transform c = canvasGo.transform;

        StartUI home = gm.m_HomeUI = tut.m_HomeUI = Panel<StartUI>(c, "StartUI");
        Transform h = home.transform;
        // The full size "Panel" button on the home screen calls home.Panel_OnClick.
        Btn(h, "Panel", home.Panel_OnClick);
        Anim(Txt(h, "Title", "ROLLING BALL"));
        // Each home button also gets the ButtonAnimator and Animator that Anim adds.
        foreach ((string name, UnityAction call) in new (string, UnityAction)[] {
            ("Start", home.StartBtn_OnClick), ("Shop", home.ShopBtn_OnClick), ("Checkpoint", home.Checkpoint_OnClick),
            ("Settings", home.SettingsBtn_OnClick), ("Help", home.HelpBtn_OnClick), ("Rate", home.RateBtn_OnClick),
            ("Rank", home.RankBtn_OnClick), ("Like", home.LikeBtn_OnClick), ("Ads", home.AdsBtn_OnClick) })
            Anim(Btn(h, name, call));
        // Find looks among the home panel's direct children, where the loop above made the "Ads"
        // button.
        home.m_NoAdsButton = h.Find("Ads").GetComponent<Button>();
        home.m_NoAdsButtonImage = home.m_NoAdsButton.GetComponent<Image>();
        home.m_NoAdsButtonSpriteCN = new Sprite("NoAdsCN");
        // The hint arrow starts inactive, so Screen skips it until it is switched on.
        gm.m_HintImage = Img(h, "HintImage", "HintArrow").gameObject;
        gm.m_HintImage.SetActive(false);

        SettingsUI set = Panel<SettingsUI>(c, "SettingsUI");
        Transform s = set.transform;
        home.m_SettingsUI = set;
        set.m_SoundOnSprite = new Sprite("SoundOn");
        set.m_SoundOffSprite = new Sprite("SoundOff");
        Btn(s, "Back", set.BackBtn_OnClick);
        // Btn made the button on an Image, so GetComponent returns the Image that shows the sound
        // sprite.
        set.m_SoundButtonImage = Btn(s, "Sound", set.SoundBtn_OnClick).GetComponent<Image>();
        set.m_SoundText = Txt(s, "SoundText", "");
        // m_RestorButton is kept as a GameObject so it can be switched on and off as a whole, text
        // included.
        set.m_RestorButton = Btn(s, "Restore", set.RestoreBtn_OnClick).gameObject;
        set.m_RestoreText = Txt(set.m_RestorButton.transform, "Text", "Restore");
        set.m_EmailText = Txt(Btn(s, "Email", set.EmailBtn_OnClick).transform, "Text", "Feedback");
        set.m_TwitterText = Txt(Btn(s, "Twitter", set.TwitterBtn_OnClick).transform, "Text", "Follow us");
        set.m_FacebookText = Txt(Btn(s, "Fb", set.FbBtn_OnClick).transform, "Text", "Like us");

        // The level screen; ButtonUI.Start hides it once it has drawn the buttons.
        CheckpointUI cp = gm.m_CheckpointUI = Panel<CheckpointUI>(c, "CheckpointUI");
        Transform k = cp.transform;
        home.m_CheckpointUI = cp;
        // ButtonUI shares the checkpoint panel's object, so it is hidden and shown with that
        // panel.
        ButtonUI bu = gm.m_ButtonUI = cp.gameObject.AddComponent<ButtonUI>();
        cp.m_CSVFileHelper = new CSVFileHelper();
        Btn(k, "Back", cp.BackBtn_OnClick);
        cp.m_CoinText = Txt(k, "Coins", "");
        gm.m_Coin = Img(k, "CoinIcon", "Coin").gameObject;
        gm.m_Coin.AddComponent<Animator>();
        cp.m_JingDu = Txt(k, "Progress", "").gameObject;
        cp.m_Daojishi = Txt(k, "NewChallengesIn", "").gameObject;
        cp.m_SlidingArea = Ui("SlidingArea", k);
        // This makes 99 buttons all named "Level", carrying ints 0 to 98, so "click Level 5" picks
        // the sixth one.
        bu.m_Image = Enumerable.Range(0, 99).Select(i => Btn(cp.m_SlidingArea.transform, "Level", i, cp.StartBtn_OnClick).GetComponent<Image>()).ToArray();
        // Three buttons named "Challenge" carry ints 1 to 3. The Select index below is zero based,
        // which is why it adds 1 to label them "Challenge 1" to "Challenge 3".
        Button[] challenges = Enumerable.Range(1, 3).Select(i => Btn(k, "Challenge", i, cp.StartChallengeBtn_OnClick)).ToArray();
        bu.m_ChallengeImage = challenges.Select(b => b.GetComponent<Image>()).ToArray();
        bu.m_TextNum = challenges.Select((b, i) => Txt(b.transform, "Text", "Challenge " + (i + 1))).ToArray();
        bu.m_Sprite = new Sprite("Locked");
        bu.m_SpriteZero = new Sprite("Stars0");
        bu.m_SpriteOne = new Sprite("Stars1");
        bu.m_SpriteTwo = new Sprite("Stars2");
        bu.m_SpriteThree = new Sprite("Stars3");
        gm.m_Write = Ui("Write", k);
        Txt(gm.m_Write.transform, "Text", "");

        RoundUI round = gm.m_RoundUI = Panel<RoundUI>(c, "RoundUI");
        Transform ru = round.transform;
        // "SceneClicked" is a button on the round panel wired to round.SceneClicked.
        Btn(ru, "SceneClicked", round.SceneClicked);
        round.m_ScoreUI = Txt(ru, "Score", "");
        round.m_ScoreUI.gameObject.AddComponent<Animator>();
        round.m_CoinText = Txt(ru, "Coins", "");
        round.m_CountdownText = Txt(ru, "Countdown", "");
        round.m_CountdownText.gameObject.SetActive(false);
        Button pause = Btn(ru, "Pause", round.Pause);
        // A UnityEvent calls its listeners in the order they were added, so round.Pause runs
        // before gm.Pause.
        pause.onClick.AddListener(gm.Pause);
        round.m_PauseButton = Btn(ru, "Resume", round.Resume);
        // The resume button starts hidden and is stored as m_PauseButton.
        round.m_PauseButton.gameObject.SetActive(false);

        SwitchUI sw = tut.m_SwitchUI = Panel<SwitchUI>(c, "SwitchUI");
        sw.m_HomeUI = home;
        Img(sw.transform, "Curtain", "Curtain");
        // The end of the "closed" clip calls ResetCam (an animation event); the curtain is then gone.
        MethodInfo resetCam = typeof(SwitchUI).GetMethod("ResetCam", BindingFlags.Instance | BindingFlags.NonPublic);
        // After ResetCam, the event hides the switch panel itself.
        sw.gameObject.AddComponent<Animator>().AddClipEvent("closed", 1f, () => { resetCam.Invoke(sw, null); sw.Hide(); });

        LotteryBtnSprites sprites = new LotteryBtnSprites();
        foreach (FieldInfo f in typeof(LotteryBtnSprites).GetFields())
            f.SetValue(sprites, new Sprite(f.Name.Substring(2).Replace("Sprite", "")));

        EndUI end = gm.m_GameOverUI = Panel<EndUI>(c, "EndUI");
        Transform e = end.transform;
        end.m_StartUIPanel = home;
        end.m_SwitchPanel = sw;
        end.m_CheckpointUI = cp;
        end.m_ButtonSprites = sprites;
        end.m_ScoreText = Txt(e, "Score", "");
        end.m_BestScoreText = Txt(e, "Best", "");
        end.m_NewRecord = Txt(e, "NewRecord", "");
        end.m_CoinText = Txt(e, "Coins", "");
        Button endRate = Btn(e, "Rate", end.RateBtn_OnClick), endShare = Btn(e, "Share", end.ShareBtn_OnClick);
        // The end panel's animators are in the order Start, Rate, Share, Checkpoint.
        end.m_ButtonAnimators = new[] { Anim(Btn(e, "Start", end.StartBtn_OnClick)), Anim(endRate), Anim(endShare),
            Anim(Btn(e, "Checkpoint", end.Checkpoint_OnClick)) };
        end.m_RateButtonImage = endRate.GetComponent<Image>();
        end.m_ShareButtonImage = endShare.GetComponent<Image>();
        // The cast holds because Ui creates every object with a RectTransform.
        Transform lp = end.m_LotteryPanel = (RectTransform)Ui("LotteryPanel", e).transform;
        Button lottery = Btn(lp, "Lottery", end.LotteryButton_OnClick);
        end.m_LotteryButtonImage = lottery.GetComponent<Image>();
        end.m_LotteryButtonAnimator = lottery.gameObject.AddComponent<Animator>();
        end.m_CoinCountText = Txt(lp, "CoinCount", "");
        end.m_GiftAdsLabel = Txt(lp, "GiftAds", "");
        end.m_GiftCoinLabel = Txt(lp, "GiftCoin", "");
        end.m_CountdownLabel = Txt(lp, "NextGiftIn", "");
        end.m_Countdown = end.m_CountdownLabel.gameObject.AddComponent<CountDown>();
        end.m_GiftEffect = Add<ParticleSystem>("GiftEffect", lp);
        gm.m_AppWallButton = Btn(e, "Appwall", end.AppwallBtn_OnClick).gameObject;
        gm.m_AppWallButton.SetActive(false);

        // GameMgr reads the first four children: the result image, then Start, Rate and Share.
        LevelEndUI lend = gm.m_LevelGameOverUI = Panel<LevelEndUI>(c, "LevelEndUI");
        Transform l = lend.transform;
        lend.m_ButtonSprites = sprites;
        // A result image with no sprite yet; Screen lists images only once they have a sprite.
        Img(l, "Result", null);
        Button lendStart = Btn(l, "Start", lend.StartBtn_OnClick), lendRate = Btn(l, "Rate", lend.RateBtn_OnClick),
            lendShare = Btn(l, "Share", lend.ShareBtn_OnClick);
        lend.m_ButtonAnimators = new[] { Anim(lendStart), Anim(lendRate), Anim(lendShare) };
        lend.m_RateButtonImage = lendRate.GetComponent<Image>();
        lend.m_ShareButtonImage = lendShare.GetComponent<Image>();
        lend.m_CoinText = Txt(l, "Coins", "");
        lend.m_CoinCountText = Txt(l, "CoinCount", "");
        gm.m_AppWallButtonTwo = Btn(l, "Appwall", lend.AppwallBtn_OnClick).gameObject;
        // The second app wall button starts inactive, like the one on the end panel.
        gm.m_AppWallButtonTwo.SetActive(false);

        TutorialUI tu = tut.m_TutorialUI = Panel<TutorialUI>(c, "TutorialUI");
        Transform tt = tu.transform;
        Btn(tt, "Panel", tu.Panel_OnClicked);
        tu.m_DescriptionText = Txt(tt, "Description", "");
        tu.m_ClickButton = Btn(tt, "Click", tu.ClickButton_Clicked).GetComponent<Image>();
        // With its Image disabled, Clickable rejects the Click button and Screen does not list it
        // until the image is enabled.
        tu.m_ClickButton.enabled = false;
        tu.m_ClickButtonGO = tu.m_ClickButton.gameObject;
        tu.m_FinishedButton = Btn(tt, "Finished", tu.FinishedButton_Clicked).GetComponent<Image>();
        tu.m_FinishedButtonGO = tu.m_FinishedButton.gameObject;
        tu.m_SpriteAnimator = Img(tt, "Hand", "Hand").gameObject.AddComponent<Animator>();

        // The home screen's pop-up about levels and challenges (shown once, after the first round).
        gm.m_Hint = Ui("Hint", h);
        Txt(gm.m_Hint.transform, "Text", "New: levels and daily challenges!");
        Btn(gm.m_Hint.transform, "IKnow", home.IKnow_OnClick);
        Btn(gm.m_Hint.transform, "IKnowLevel", gm.IKnowLevel);
        Btn(gm.m_Hint.transform, "CloseWhether", gm.CloseWhether);
        gm.m_Hint.SetActive(false);

        // The loading image is the canvas's last child and is not scaled to 0, so Screen lists it
        // for as long as it stays active.
        gm.m_LoadingImage = Img(c, "Loading", "Loading");
    }

    //--------------------------------------------------------------------------------
    // The shop: its ball models, and its views on a canvas of their own (shown while the UI canvas is off).

    static void BuildShop(GameMgr gm, Shop shop)
    {
        // The shop's app id, name and no-ads product id.
        shop.m_AppID = "com.example.rollingball";
        shop.m_AppName = "Rolling Ball";
        shop.m_NoAdsProductID = "noads";
        shop.m_AudioSource = shop.gameObject.AddComponent<AudioSource>();
        Transform t = shop.transform;
        // The Classic ball unlocks by ItemUnlockType.Other and has an empty product id.
        ShopItem<DefaultTridShopItem>(t, "Ball (1)", "Classic", ItemUnlockType.Other, "");
        // The Random item is added bare, with no mesh or renderer, and gets only a display name.
        Add<RandomTridShopItem>("Random", t).DisplayName = "Random";
        // Gold replaces the default description "Gold ball" that ShopItem sets.
        ShopItem<TridShopItem>(t, "Ball (30)", "Gold", ItemUnlockType.Money, "ball30").m_Description = "Doubles the coins you pick up";
        ShopItem<TridShopItem>(t, "Ball (31)", "Fire", ItemUnlockType.Money, "ball31");
        ShopItem<TridShopItem>(t, "Ball (10)", "Moon", ItemUnlockType.Lottery, "");
        ShopItem<TridShopItem>(t, "Ball (11)", "Sun", ItemUnlockType.Lottery, "");
        ShopItem<TridShopItem>(t, "Ball (20)", "Medal", ItemUnlockType.Medal, "");

        // The shop canvas is a sibling of the Shop object under the scene root, so Screen goes
        // through it too.
        GameObject sc = Ui("ShopCanvas", shop.transform.parent);
        sc.AddComponent<Canvas>();
        GameObject pp = Ui("Purchase", sc.transform);
        PurchaseView pv = shop.m_PurchaseView = pp.AddComponent<PurchaseView>();
        pv.m_Panel = pp;
        pv.m_NameText = Txt(pp.transform, "Name", "");
        pv.m_DescriptionText = Txt(pp.transform, "Description", "");
        pv.m_PriceText = Txt(pp.transform, "Price", "");
        Btn(pp.transform, "Previous", pv.PreviousBtn_OnClick);
        Btn(pp.transform, "Next", pv.NextBtn_OnClick);
        Btn(pp.transform, "Confirm", pv.ConfirmBtn_OnClick);
        Btn(pp.transform, "Cancel", pv.CancelBtn_OnClick);
        // Shop views are hidden with SetActive, not by scale, so Shown fails for them through
        // activeInHierarchy.
        pp.SetActive(false);
        GameObject lp = Ui("Lottery", sc.transform);
        LotteryView lv = shop.m_LotteryView = lp.AddComponent<LotteryView>();
        lv.m_Panel = lp;
        lv.m_NameText = Txt(lp.transform, "Name", "");
        lv.m_DescriptionText = Txt(lp.transform, "Description", "");
        Btn(lp.transform, "Confirm", lv.ConfirmBtn_OnClick);
        Btn(lp.transform, "Share", lv.ShareBtn_OnClick);
        Btn(lp.transform, "Cancel", lv.CancelBtn_OnClick);
        lp.SetActive(false);
        // Passing true collects the texts of the still inactive views as well.
        gm.m_ShopTexts = sc.GetComponentsInChildren<Text>(true);
    }

    static T ShopItem<T>(Transform shop, string name, string display, ItemUnlockType type, string productId) where T : TridShopItem
    {
        GameObject g = Go(name, shop);
        MeshOf(g, Vector3.one);
        Rend(g, name);
        T item = g.AddComponent<T>();
        item.m_ItemName = name;
        item.m_DisplayName = display;
        item.m_Description = display + " ball";
        item.m_UnlockType = type;
        item.m_ProductID = productId;
        // Only items sold for money get a price; the others keep whatever default price fields
        // they have.
        if (type == ItemUnlockType.Money) { item.m_Price = "0.99"; item.m_PriceAmount = 0.99f; item.m_PriceUnit = "$"; }
        return item;
    }

    //--------------------------------------------------------------------------------
    // Object helpers

    static GameObject Go(string name, Transform parent, Vector3 position = default(Vector3))
    {
        GameObject g = new GameObject(name);
        // With false, the object keeps its local values under the new parent; the position then
        // defaults to the parent's origin.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    static GameObject Tagged(string tag, Transform parent, Vector3 position)
    {
        GameObject g = Go(tag, parent, position);
        // Tagged names the object after its tag; Wall renames it afterwards.
        g.tag = tag;
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component { return Go(name, parent).AddComponent<T>(); }

    static MeshFilter MeshOf(GameObject g, Vector3 size)
    {
        MeshFilter f = g.AddComponent<MeshFilter>();
        // The mesh has only bounds, centred on the object and of the given size; MeshTrigger
        // relies on these bounds for its trigger's size.
        f.sharedMesh = new Mesh { name = g.name, bounds = new Bounds(O, size) };
        return f;
    }

    static MeshRenderer Rend(GameObject g, string material)
    {
        MeshRenderer m = g.AddComponent<MeshRenderer>();
        // Each renderer gets a new material named by the string, which Screen reads back for the
        // skin.
        m.sharedMaterial = new Material(material);
        return m;
    }

    static void Box(GameObject g, Vector3 size, bool trigger)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.size = size;
        // A trigger box reports overlaps; a non trigger one, as on walls, blocks.
        b.isTrigger = trigger;
    }

    // A trigger as big as its mesh, which the spawner stretches along a road.
    static Collider MeshTrigger(GameObject g, Vector3 size)
    {
        MeshOf(g, size);
        MeshCollider m = g.AddComponent<MeshCollider>();
        m.isTrigger = true;
        return m;
    }

    static GameObject Ui(string name, Transform parent)
    {
        // The RectTransform is given at creation, so the casts to RectTransform elsewhere hold.
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        return g;
    }

    static T Panel<T>(Transform canvas, string name) where T : Component
    {
        GameObject g = Ui(name, canvas);
        // Scale x 0 hides the panel: Shown treats a zero x or y scale on an object or any parent
        // as not shown.
        g.transform.localScale = new Vector3(0f, 1f, 1f);
        return g.AddComponent<T>();
    }

    static Text Txt(Transform parent, string name, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        // Txt sets the text as given; an empty string keeps the text out of Screen.
        t.text = text;
        return t;
    }

    static Image Img(Transform parent, string name, string sprite)
    {
        Image i = Ui(name, parent).AddComponent<Image>();
        // A null sprite leaves the Image without one, as Btn's images have.
        if (sprite != null) i.sprite = new Sprite(sprite);
        return i;
    }

    static Button Btn(Transform parent, string name, UnityAction call)
    {
        // Every button sits on an Image of the same name, which Clickable checks.
        Button b = Img(parent, name, null).gameObject.AddComponent<Button>();
        b.onClick.AddListener(call);
        return b;
    }

    static Button Btn(Transform parent, string name, int arg, Action<int> call)
    {
        // The lambda captures arg, so each button calls the handler with its own number.
        Button b = Btn(parent, name, () => call(arg));
        // Recording the int lets Click choose among buttons of one name and lets Screen print it.
        sArgs[b] = arg;
        return b;
    }

    // The entry/exit Animator and the idle motion of a panel's element.
    static Animator Anim(Component c)
    {
        // ButtonAnimator goes on before the Animator, which Anim returns for the callers' animator
        // arrays.
        c.gameObject.AddComponent<ButtonAnimator>();
        return c.gameObject.AddComponent<Animator>();
    }

    //--------------------------------------------------------------------------------
    // The player: clicks, taps, waits, and what the screen shows.

    // Clicks the shown, enabled Button named pName (with pArg, the one whose handler takes that int).
    public static bool Click(string pName, int? pArg = null)
    {
        // Buttons are met in hierarchy order, and the first that fits is clicked. Inactive objects
        // are not returned at all.
        foreach (Button b in Root.GetComponentsInChildren<Button>())
        {
            if (b.name != pName || !Clickable(b)) continue;
            int arg;
            // With no int given, any shown button of that name fits. A button with no recorded int
            // also fits any int, since only a recorded, different int skips it.
            if (pArg.HasValue && sArgs.TryGetValue(b, out arg) && arg != pArg.Value) continue;
            b.onClick.Invoke();
            return true;
        }
        // On no match, a line is printed and false is returned; the input goes on.
        Console.WriteLine("no button " + pName + (pArg.HasValue ? " " + pArg : "") + " on the screen");
        return false;
    }

    // Each shown panel (a Canvas' child, active and not scaled to 0) with its texts, sprites and
    // buttons, then the score, percent, coins and the ball's position, the theme, skin and camera tilt,
    // and the birds on the road.
    public static string Screen()
    {
        // Panels come canvas by canvas, each canvas's direct children in order.
        StringBuilder sb = new StringBuilder();
        foreach (Canvas canvas in Root.GetComponentsInChildren<Canvas>())
        {
            for (int i = 0; i < canvas.transform.childCount; i++)
            {
                Transform panel = canvas.transform.GetChild(i);
                if (!Shown(panel)) continue;
                // A text counts only if enabled, non empty and shown itself; a shown panel may
                // hold hidden texts.
                string texts = Runs(panel.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text != "" && Shown(t.transform)).Select(t => "\"" + t.text + "\""));
                // An image counts only with a sprite, a nonzero alpha and a shown object.
                string images = Runs(panel.GetComponentsInChildren<Image>().Where(m => m.enabled && m.sprite != null && m.color.a > 0f && Shown(m.transform)).Select(m => m.sprite.name));
                // Buttons with a recorded int print as "Level 5", so the line can be fed back to
                // click.
                string buttons = Runs(panel.GetComponentsInChildren<Button>().Where(Clickable).Select(b => sArgs.ContainsKey(b) ? b.name + " " + sArgs[b] : b.name));
                // A shown panel with nothing to list gets no heading.
                if (texts == "" && images == "" && buttons == "") continue;
                sb.Append("[").Append(panel.name).Append("]\n");
                if (texts != "") sb.Append("  texts: ").Append(texts).Append('\n');
                if (images != "") sb.Append("  images: ").Append(images).Append('\n');
                if (buttons != "") sb.Append("  buttons: ").Append(buttons).Append('\n');
            }
        }
        // The ball's world position, printed to one decimal with invariant culture so the output
        // reads the same in any locale.
        Vector3 p = GameMgr.Inst.m_Hero.transform.position;
        sb.AppendFormat(CultureInfo.InvariantCulture, "score {0}  percent {1}  coins {2}  ball ({3:0.0}, {4:0.0}, {5:0.0})\n",
            RoundData.Inst.Score, RoundData.Inst.Percent, GameData.Inst.Coins, p.x, p.y, p.z);
        // The theme is told by the sky's colour, the skin by the ball's material.
        SceneMgr sm = SceneMgr.Inst;
        // A background matching neither theme's camera colour prints "-".
        GraphicConfig theme = sm.m_GraphicConfigs.FirstOrDefault(g => g.m_CameraColor == sm.m_Camera.backgroundColor);
        sb.AppendFormat(CultureInfo.InvariantCulture, "theme {0}  skin {1}  camera {2:0.0}\n", theme == null ? "-" : theme.m_TileMaterial.name.Replace("Tile", ""),
            GameMgr.Inst.m_Hero.m_Renderer.sharedMaterial.name, GameMgr.Inst.m_CameraController.transform.localEulerAngles.x);
        // Only tiles in use that have a bird are listed, one line per bird.
        foreach (Tile t in GameMgr.Inst.ObjectPool.NormalTiles.Where(t => t.IsInUsing && t.Bird != null))
        {
            Vector3 b = t.Bird.Position;
            sb.AppendFormat(CultureInfo.InvariantCulture, "bird ({0:0.0}, {1:0.0}, {2:0.0})\n", b.x, b.y, b.z);
        }
        return sb.ToString();
    }

    // Runs one command line of the example's input; false on quit.
    public static bool Do(string pLine)
    {
        // Words are split on spaces and tabs with empty entries dropped, so extra spacing is
        // ignored.
        string[] w = pLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length == 0 ? "" : w[0])
        {
            // A blank line does nothing and the loop goes on.
            case "": break;
            // One press, then one step, so the press is seen before the next command.
            case "tap": Host.PressMouse(); Host.Step(); break;
            // "click" without a name throws on w[1], and a non numeric second word throws in
            // int.Parse.
            case "click": Click(w[1], w.Length > 2 ? int.Parse(w[2]) : (int?)null); break;
            // Invariant culture makes "wait 0.5" read one half in any locale.
            case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "screen": Console.Write(Screen()); break;
            // Background and foreground pause and resume the host, as leaving and returning to the
            // app would.
            case "background": Host.SetPaused(true); break;
            case "foreground": Host.SetPaused(false); break;
            // Returning false ends Main's read loop.
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + pLine); break;
        }
        return true;
    }

    static bool Clickable(Button b)
    {
        Image image = b.GetComponent<Image>();
        // A button with no Image counts when enabled and shown; one whose Image is disabled never
        // counts.
        return b.enabled && (image == null || image.enabled) && Shown(b.transform);
    }

    static bool Shown(Transform t)
    {
        // activeInHierarchy catches inactive parents; the loop then checks scale on the object and
        // each parent up to the top.
        if (!t.gameObject.activeInHierarchy) return false;
        for (; t != null; t = t.parent)
            if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
        return true;
    }

    // "a, b, b, b" as "a, b x3".
    static string Runs(IEnumerable<string> items)
    {
        List<string> parts = new List<string>();
        string last = null;
        int count = 0;
        // The null appended at the end flushes the last run; null items are otherwise never
        // counted.
        foreach (string s in items.Concat(new string[] { null }))
        {
            // Only neighbours merge: "a, b, a" stays as it is, while "b, b, b" counts 3.
            if (s == last && s != null) { count++; continue; }
            // For "a, b, b, b", "a" is added when "b" arrives and "b x3" when the final null
            // arrives. Empty input gives "".
            if (last != null) parts.Add(count > 1 ? last + " x" + count : last);
            last = s;
            count = 1;
        }
        return string.Join(", ", parts);
    }
}
