// The shared fixture: a fresh engine, game statics and data folder, the example's scene, and what a player does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using TallaFen.Tools.IAP;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Dir;

    // A new install: an empty data folder, then the scene built on it.
    public static void Fresh()
    {
        if (Dir != null) System.IO.Directory.Delete(Dir, true);
        Dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(Dir);
        Build();
    }

    // The game started again on the same data folder: the engine and every static the game keeps start over.
    public static void Build()
    {
        Host.Reset();
        Set(typeof(GameData), "_inst", new GameData());
        Set(typeof(RoundData), "_inst", new RoundData());
        Set(typeof(AnalysisMgr), "_inst", null);
        Set(typeof(ShopScreenShotUtil), "mPicturePath", null);
        CSVFileHelper.mLevelDataList.Clear();
        CSVFileHelper.mLevelChallengeDataList.Clear();
        CSVFileHelper.m_HeroSpeed = 0;
        LevelGenerator.m_LevelTemplates = null;
        MyListArr.myList = null;
        Consts.ITEM_ENABLED = false;
        Localization.SetLanguage(Localization.LANGUAGE_ENGLISH);
        AudioListener.pause = false;
        GameAnalytics.Events.Clear();
        IxlatorIAPSDK.Reset();
        UnityEngine.Random.InitState(7);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Dir);
        Scene.Build();
        Host.Run(0.5f);
    }

    static void Set(Type t, string field, object value)
        => t.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

    public static void Wait(float seconds) => Host.Run(seconds);

    public static void Click(string name, int? arg = null)
        => Assert.True(Scene.Click(name, arg), "no button " + name + " " + arg + " on the screen:\n" + Scene.Screen());

    // What a panel (a direct child of a canvas) shows: its lines on the screen, "" when it is not shown.
    public static string Panel(string panel)
    {
        string s = Scene.Screen();
        int i = s.IndexOf("[" + panel + "]\n");
        if (i < 0) return "";
        int end = s.IndexOf("\n[", i + 1);
        return end < 0 ? s.Substring(i) : s.Substring(i, end - i);
    }

    public static bool Shown(string panel) => Panel(panel) != "";

    public static bool Visible(Component panel) => panel.gameObject.activeInHierarchy && panel.transform.localScale.x != 0f;

    public static GameMgr Gm => GameMgr.Inst;
    public static Vector3 Ball => GameMgr.Inst.m_Hero.transform.position;
    public static bool EndShown => Visible(Gm.m_GameOverUI) || Visible(Gm.m_LevelGameOverUI);

    public static void NoErrors() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

    //--------------------------------------------------------------------------------
    // Rounds

    // The first round of an install is the tutorial: the player skips it.
    public static void PastTutorial()
    {
        Click("Start");
        Wait(2.1f);
        Click("Finished");
        Wait(1.5f);
    }

    // Start on the home screen; the round begins when the home screen has faded (2 s).
    public static void StartRound()
    {
        Click("Start");
        Wait(2.1f);
    }

    // Rolls a little, then leaves the road; ends when the end screen is up and takes clicks.
    public static void Crash(float rolling = 1.5f)
    {
        Drive(rolling);
        Assert.True(Drive(20f, () => EndShown, () => 40f), "the round did not end");
        Wait(1.6f);
    }

    // The end screen's Start, and the curtain back to the home screen.
    public static void Home()
    {
        Click("Start");
        Wait(1.5f);
    }

    // The pooled objects of one kind that are on the road.
    public static T[] OnRoad<T>() where T : Component, IReturnable
    {
        FieldInfo f = typeof(ModulePool).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(x => x.FieldType == typeof(PoolPackage<T>));
        return ((PoolPackage<T>)f.GetValue(Gm.ObjectPool)).GetUsedObjects().Where(o => o.gameObject.activeInHierarchy).ToArray();
    }

    //--------------------------------------------------------------------------------
    // The autopilot: taps whenever the ball heads away from where it should be.

    const float LOOK = 60f, TOL = 0.3f;

    // Drives up to the given seconds, or until the condition holds (then true). aim: the x to keep to, else the road's.
    public static bool Drive(float seconds, Func<bool> until = null, Func<float> aim = null)
    {
        float lastX = Ball.x;
        int cool = 0;
        for (int n = (int)Math.Round(seconds * 60f); n > 0; n--)
        {
            if (until != null && until()) return true;
            float x = Ball.x, dx = x - lastX, target = aim != null ? aim() : Target();
            lastX = x;
            if (cool > 0) cool--;
            else if ((x > target + TOL && dx > 0f) || (x < target - TOL && dx < 0f)) { Host.PressMouse(); cool = 3; }
            Host.Step();
        }
        return until != null && until();
    }

    // Where the ball should be: the lane under it or just ahead, or a coin or star near it; then the nearest x
    // clear of the walls and road edges ahead.
    static float Target()
    {
        Vector3 b = Ball;
        float want = 0f, nearest = float.MinValue;
        foreach (Tile t in Gm.ObjectPool.NarrowTiles.Where(t => t.IsInUsing && t.gameObject.activeSelf))
        {
            Vector3 p = t.Trans.position;
            if (p.z - 20f <= b.z && p.z + 20f >= b.z - LOOK && (p.z > nearest + 1f || p.z > nearest - 1f && Math.Abs(p.x - b.x) < Math.Abs(want - b.x)))
            { nearest = p.z; want = p.x; }
        }
        float best = 80f;
        foreach (Component c in OnRoad<Coin>().Cast<Component>().Concat(OnRoad<Star>()))
        {
            Vector3 p = c.transform.position;
            if (p.z < b.z && b.z - p.z < best && Math.Abs(p.x - want) < 2f) { best = b.z - p.z; want = p.x; }
        }
        var bad = new List<(float lo, float hi)>();
        foreach (Collider c in Blocking())
        {
            Bounds k = c.bounds;
            if (k.max.z >= b.z - LOOK && k.min.z <= b.z + 1f) bad.Add((k.min.x - 1.5f, k.max.x + 1.5f));
        }
        return bad.SelectMany(r => new[] { r.lo, r.hi }).Prepend(want)
            .Where(x => !bad.Any(r => x > r.lo + 1e-3f && x < r.hi - 1e-3f)).OrderBy(x => Math.Abs(x - want)).DefaultIfEmpty(want).First();
    }

    // The live colliders that end a round: walls and road edges.
    static IEnumerable<Collider> Blocking()
    {
        ModulePool pool = Gm.ObjectPool;
        return pool.AlternateWalls.Concat(pool.ParallelWalls).Where(w => w.IsInUsing).Select(w => w.GetComponent<Collider>())
            .Concat(pool.UsedColliders.Select(e => e.GetComponent<Collider>()))
            .Concat(OnRoad<BrokenNarrowPath>().Select(p => p.m_BrokenPathCollider))
            .Concat(Scene.Root.GetComponentsInChildren<Collider>().Where(c => c.CompareTag("Edge")))
            .Where(c => c != null && c.enabled && c.gameObject.activeInHierarchy);
    }

    // The x of the nearest wall ahead, else the road's.
    public static float NearestWall()
    {
        Vector3 b = Ball;
        Obstacle w = Gm.ObjectPool.AlternateWalls.Concat(Gm.ObjectPool.ParallelWalls)
            .Where(o => o.IsInUsing && o.gameObject.activeSelf && o.Trans.position.z < b.z)
            .OrderByDescending(o => o.Trans.position.z).FirstOrDefault();
        return w == null || b.z - w.Trans.position.z > 150f ? Target() : w.Trans.position.x;
    }
}
