// The rules the jobs rest on, each group in one test, on the scene the example builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TallaFen.Tools.Shop;
using UnityEngine;
using Xunit;
using static Play;
using Op = RoundEndOperationType;

/// <summary>
/// Every test starts with Fresh, so it runs on an empty data folder with the game's statics reset;
/// tests that call Build again keep that folder, and so check what the game reads back from the
/// files it saved.
/// </summary>
public class Rules
{
    [Fact]
    public void PathRollsKeepTileCountsInRangeEndOneLengthAheadAndShortenOneLane()
    {
        Fresh();
        LevelGenerator g = Gm.m_Spawner.m_LevelGenerator;
        // Every section the generator holds, in one list, so that index i below asks for section
        // i's path.
        LevelSection[] all = g.m_StartTemplate.Concat(g.m_SimpleTemplates).Concat(g.m_NormalTemplates).Concat(g.m_HardTemplates).ToArray();
        // With this list installed, index all.Length is one past its end, and the test expects
        // that index to yield the level end template's path.
        LevelGenerator.m_LevelTemplates = new MyList(0) { m_LevelTemplate = all };
        var seen = new Dictionary<PathData, HashSet<string>>();
        // Two hundred draws per template, so that both ends of each random range turn up in the
        // second loop; each draw starts 37 units further along negative z.
        for (int r = 0; r < 200; r++)
        {
            for (int i = 0; i <= all.Length; i++)
            {
                // The template whose ranges the drawn path must keep to; the last index is checked
                // against the end template.
                PathData t = (i < all.Length ? all[i] : g.m_LevelEndTemplate).Template.Data;
                Vector3 start = new Vector3(0f, 0f, -37f * r);
                IPathData d = g.CreateLevelPathData(start, i);
                (int lo, int hi) = t is DoubleNarrowPathData w ? (w.m_ShortestTileCount, w.m_TileCount)
                    : t is NarrowPathData n ? (n.m_ShortestTileCount, n.m_TileCount)
                    : t is EndPathData e ? (e.m_ShortestTileCount, e.m_TileCount) : (t.m_TileCount, t.m_TileCount);
                Assert.Equal(t.RoadType, d.RoadType);
                Assert.InRange(d.TileCount, lo, hi);
                Assert.Equal(start, d.StartPos);
                // The road runs toward negative z, so a path that starts at z = -37 with length 80
                // must end at z = -117.
                Assert.Equal(start.z - d.Length, d.EndPos.z, 2);
                // Normal and Ramp tiles are each 203.9826 units long and the others 40.00001, so 3
                // narrow tiles give 120.00003; the check is to 2 decimal places.
                Assert.Equal(d.TileCount * (t.RoadType == RoadType.Normal || t.RoadType == RoadType.Ramp ? 203.9826f : 40.00001f), d.Length, 2);
                if (!seen.ContainsKey(t)) seen[t] = new HashSet<string>();
                seen[t].Add("tiles " + d.TileCount);
                // A broken path shortens one lane only: that lane's count lies within the
                // template's broken range, and the other lane keeps the path's full tile count.
                if (d is IBrokenNarrowPathData b)
                {
                    BrokenNarrowPathData bt = (BrokenNarrowPathData)t;
                    bool left = b.BrokenSide == Side.Left;
                    int broken = left ? b.LeftTileCount : b.RightTileCount;
                    Assert.InRange(broken, bt.m_MinBrokenTileCount, bt.m_MaxBrokenTileCount);
                    Assert.Equal(d.TileCount, left ? b.RightTileCount : b.LeftTileCount);
                    Assert.Equal(broken * 40.00001f, left ? b.LeftLength : b.RightLength, 2);
                    seen[t].Add(b.BrokenSide + " " + broken);
                }
            }
        }
        // Over all draws each extreme must have appeared, which relies on the fixed random seed
        // Build sets; the ranges alone would not guarantee it.
        foreach (KeyValuePair<PathData, HashSet<string>> k in seen)
        {
            PathData t = k.Key;
            int lo = t is DoubleNarrowPathData w ? w.m_ShortestTileCount : t is NarrowPathData n ? n.m_ShortestTileCount : t is EndPathData e ? e.m_ShortestTileCount : t.m_TileCount;
            Assert.Contains("tiles " + lo, k.Value);
            Assert.Contains("tiles " + t.m_TileCount, k.Value);
            if (t is BrokenNarrowPathData b)
                foreach (Side side in new[] { Side.Left, Side.Right })
                {
                    Assert.Contains(side + " " + b.m_MinBrokenTileCount, k.Value);
                    Assert.Contains(side + " " + b.m_MaxBrokenTileCount, k.Value);
                }
        }
        NoErrors();
    }

    // One path a 200 units rolled, the rest carried over, and a new batch of random paths after the 128th:
    // the road stays ahead of a ball that nothing stops (its collider off) over a long, fast round.
    [Fact]
    public void EndlessRoadStaysAheadOfTheBallPastItsPathBuffer()
    {
        Fresh();
        PastTutorial();
        StartRound();
        // With the ball's collider off nothing ends the round, so the ball can stop only if the
        // road runs out under it.
        Gm.m_Hero.GetComponent<Collider>().enabled = false;
        float lead = float.MaxValue;
        Assert.True(Drive(300f, () =>
        {
            // The lead is measured only once the ball is past z = -500, leaving out the start, and
            // is the smallest gap to the furthest tile seen at any step.
            if (Ball.z < -500f) lead = Math.Min(lead, Ball.z - Gm.m_Spawner.FurthestTile.transform.position.z);
            // 30000 units in at most 300 s, or 18000 steps, which carries the ball well past the
            // path buffer the comment above describes.
            return Ball.z < -30000f;
        }), "the ball stopped at " + Ball);
        Assert.True(lead > 200f, "the road fell behind the ball: lead " + lead);
        NoErrors();
    }

    [Fact]
    public void RandomItemFollowsTheWeightsAndLeavesTheRestOfTheLineToNoItem()
    {
        Fresh();
        LevelSection S(int percent) => new LevelSection { m_ProbabilityPercent = percent };
        // Weights of 0, 30 and 70 add up to 100: the zero item must never be drawn, nothing may
        // come back null, and the 30 item should come up about 6000 times in 20000, within ±400.
        LevelSection none = S(0), third = S(30), rest = S(70);
        List<IProbability> picks = Enumerable.Range(0, 20000).Select(_ => Utility.GetRandomItem(new[] { none, third, rest })).ToList();
        Assert.DoesNotContain(none, picks);
        Assert.DoesNotContain(null, picks);
        Assert.InRange(picks.Count(p => p == third), 5600, 6400);
        LevelSection half = S(50);
        // A single item of weight 50 leaves the other half of the line empty, so about 10000 of
        // 20000 draws return null.
        Assert.InRange(Enumerable.Range(0, 20000).Count(_ => Utility.GetRandomItem(new[] { half }) == null), 9400, 10600);
    }

    [Fact]
    public void PoolTakesAnObjectBackOnceLeavesOneItDidNotMakeAndReadiesNewClones()
    {
        Fresh();
        ModulePool pool = Gm.ObjectPool;
        NormalPath path = pool.GetNewNormalPath();
        Tile tile = pool.GetNewTile();
        path.AddTile(tile);
        // Recycling the same path twice must hand its tile back only once, leaving it out of use
        // and inactive.
        pool.Recycle(path);
        pool.Recycle(path);
        Assert.False(tile.IsInUsing || tile.gameObject.activeSelf);
        // These may be the same objects just returned; recycling again must not take back tiles
        // that now belong to other.
        NormalPath again = pool.GetNewNormalPath(), other = pool.GetNewNormalPath();
        Tile a = pool.GetNewTile(), b = pool.GetNewTile();
        Assert.NotSame(a, b);
        other.AddTile(a);
        other.AddTile(b);
        pool.Recycle(again);
        Assert.True(a.IsInUsing && a.gameObject.activeSelf && b.IsInUsing && b.gameObject.activeSelf, "a path took back tiles it no longer holds");

        // The start tile did not come out of the pool, so Recycle leaves it active.
        pool.Recycle(pool.m_StartTile);
        Assert.True(pool.m_StartTile.gameObject.activeSelf);

        // A clone made once a theme is on wears it, and a new bird idles as a returned one does.
        SceneMgr.Inst.SwitchTheme();
        int count = pool.NormalTiles.Length;
        Tile clone = null;
        while (pool.NormalTiles.Length == count) clone = pool.GetNewTile();
        Assert.Same(SceneMgr.Inst.m_GraphicConfigs[0].m_TileMaterial, clone.Renderer.sharedMaterial);
        // Five birds, so some of them are new clones as well as returned ones.
        for (int i = 0; i < 5; i++) Assert.False(pool.GetNewBird().GetComponent<Animator>().enabled);
        NoErrors();
    }

    [Fact]
    public void GiftCountdownEndsInTheGift()
    {
        Fresh();
        PastTutorial();
        StartRound();
        // The round's end falls on the loop's gift slot, before five minutes have passed.
        GameData.Inst.RoundCountSinceInstalled = 9;
        GameData.Inst.RoundCount = 4;
        Crash();
        Assert.Equal(Op.ShowGiftCountdown, RoundMgr.Inst.OperationType);
        int coins = GameData.Inst.Coins;
        Click("Lottery");
        // Before the countdown runs out, Lottery gives nothing.
        Assert.Equal(coins, GameData.Inst.Coins);
        // One second past the loop time, so the timer shows 00:00 and the gift is ready; the gift
        // is 10 coins.
        Wait(RoundMgr.Inst.GiftLoopTime + 1f);
        Assert.Contains("\"00:00\"", Panel("EndUI"));
        Click("Lottery");
        Assert.Equal(coins + 10, GameData.Inst.Coins);
        NoErrors();
    }

    [Fact]
    public void DailyPicksDrawnYesterdayAreDrawnAgainAfterTheLevelScreenOpensToday()
    {
        Fresh();
        int pick = GameData.Inst.LevelChallengeNum[0];
        GameData.Inst.ChallengeStars[pick][1] = true;
        // A last visit dated yesterday; opening the level screen must redraw the daily picks,
        // clear their stars and stamp today.
        Gm.timeLast = DateTime.Now.AddDays(-1);
        Click("Checkpoint");
        ConfigHelper.SaveConfig();
        // Saving and then rebuilding proves that the redraw and the new date reached the saved
        // config.
        Build();
        Assert.False(GameData.Inst.ChallengeStars[pick][1]);
        Assert.Equal(DateTime.Today, Gm.timeLast.Date);
        NoErrors();
    }

    [Fact]
    public void RoundEndOperationTakesInstallMilestonesFirstThenVideoThenTheRoundLoop()
    {
        Fresh();
        GameData d = GameData.Inst;
        // The counts set here stay set, and the shop changes made below carry over, so the order
        // of the checks matters.
        Op Get(int sinceInstalled, int round, int coins)
        {
            d.RoundCountSinceInstalled = sinceInstalled;
            d.RoundCount = round;
            d.Coins = coins;
            return RoundMgr.Inst.GetOperation();
        }
        Assert.Equal(Op.FirstGiftCoin, Get(2, 9, 900));
        // Install milestones win whatever the round count; with since-installed at 3, 500 coins
        // gives Lottery and 499 gives HeroTrial.
        Assert.Equal(Op.Lottery, Get(3, 9, 500));
        Assert.Equal(Op.HeroTrial, Get(3, 6, 499));
        Assert.Equal(Op.ShowGiftCountdown, Get(9, 5, 0));
        Assert.Equal(Op.ShowImageAds, Get(9, 4, 900));
        Assert.Equal(Op.None, Get(9, 1, 499));
        Assert.Equal(Op.Lottery, Get(9, 8, 500));
        foreach (IShopItem medal in Shop.Inst.GetItem(ItemUnlockType.Medal, false)) medal.IsActivated = true;
        Assert.Equal(Op.Lottery, Get(9, 3, 500));
        // With no ads bought, the case that gave ShowImageAds above now gives None.
        Shop.Inst.IsNoAds = true;
        Assert.Equal(Op.None, Get(9, 4, 499));

        Wait(300f);
        Assert.Equal(Op.FirstGiftCoin, Get(2, 2, 0));
        // After five minutes, the same inputs give ShowVideoAds and then GiftCoin, so the first
        // call changes what the next one picks; the install milestone still comes first.
        Assert.Equal(Op.ShowVideoAds, Get(9, 2, 0));
        Assert.Equal(Op.GiftCoin, Get(9, 2, 0));
        NoErrors();
    }

    [Fact]
    public void UnreadableSavedFilesStartANewInstall()
    {
        Fresh();
        // A config cut off mid-element and a shop file that is not XML must both be read as a new
        // install.
        File.WriteAllText(System.IO.Path.Combine(Dir, "Config.xml"), "<Config><Coins>900</Coins><RoundCountSinceInstalled>4");
        Directory.CreateDirectory(System.IO.Path.Combine(Dir, "Resources", "Data"));
        File.WriteAllText(System.IO.Path.Combine(Dir, "Resources", "Data", "Shop.xml"), "not a shop file");
        Build();
        Assert.Equal(0, GameData.Inst.Coins);
        Assert.True(AudioMgr.Inst.IsAudioOn);
        // The shop comes back with nothing for the Money query, and the tutorial runs again, as on
        // a first start.
        Assert.Null(Shop.Inst.GetItem(ItemUnlockType.Money, true));
        Assert.True(Shown("StartUI"));
        StartRound();
        Assert.True(Shown("TutorialUI"));
        NoErrors();
    }

    [Fact]
    public void ShopFileReadsItsOwnTextBackAndForeignTextAsLocked()
    {
        Fresh();
        IShopItem random = Shop.Inst.GetItem(ItemUnlockType.RandomItem, true)[0];
        Click("Shop");
        // Next is pressed up to 20 times until the purchase view shows the random item; Confirm
        // then selects it.
        for (int i = 0; i < 20 && Shop.Inst.m_PurchaseView.m_NameText.text != random.DisplayName; i++) Click("Next");
        Click("Confirm");
        string path = System.IO.Path.Combine(Dir, "Resources", "Data", "Shop.xml");
        XmlDocument x = new XmlDocument();
        x.Load(path);
        XmlElement Item(string name) => x.SelectNodes("Items/Item").Cast<XmlElement>().First(e => e.GetAttribute("Name") == name);
        // The Price text of an item the shop holds as owned; copied onto a money item it must read
        // as unlocked, while other text such as "2" must read as locked.
        string owned = Item(Shop.Inst.GetItem(ItemUnlockType.Other, true)[0].Name).GetAttribute("Price");
        IShopItem[] money = Shop.Inst.GetItem(ItemUnlockType.Money, false);
        Item(money[0].Name).SetAttribute("Price", owned);
        Item(money[1].Name).SetAttribute("Price", "2");
        x.Save(path);

        Build();
        Assert.True(Shop.Inst.GetItem(money[0].Name).IsActivated);
        Assert.False(Shop.Inst.GetItem(money[1].Name).IsActivated);
        // The selection made before saving survives the rebuild.
        Assert.Equal(random.Name, Shop.Inst.SelectedItem.Name);
        NoErrors();
    }

    [Fact]
    public void EveryLevelAndChallengeRowGivesItsSpeedAndTheScenesTemplatesInOrder()
    {
        Fresh();
        CSVFileHelper csv = Gm.m_CheckpointUI.m_CSVFileHelper;
        foreach ((string file, Action<int> init) in new (string, Action<int>)[] { ("Levels.csv", csv.InitLevel), ("Challenges.csv", csv.InitChallenge) })
        {
            // Blank lines are skipped, so n counts only real rows, as InitLevel and InitChallenge
            // are expected to.
            string[] rows = File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", file)).Where(l => l.Trim() != "").ToArray();
            for (int n = 0; n < rows.Length; n++)
            {
                string[] cells = rows[n].Split(',').Select(c => c.Trim()).ToArray();
                init(n);
                Assert.Equal(int.Parse(cells[0]), CSVFileHelper.m_HeroSpeed);
                // Each row's first cell is the hero speed, and the remaining cells are template
                // names in the order the generator gets them.
                Assert.Equal(cells.Skip(1), LevelGenerator.m_LevelTemplates.m_LevelTemplate.Select(s => s.Template.name));
            }
        }
        // One saved star entry per level button image.
        Assert.Equal(Gm.m_ButtonUI.m_Image.Length, GameData.Inst.Stars.Count);
        Assert.True(GameData.Inst.ChallengeStars.Count >= 30, "the daily picks go up to challenge 29");
        NoErrors();
    }

    [Fact]
    public void TextFallsBackToEnglishAndNamesAMissingKey()
    {
        Fresh();
        string best = Localization.GetText("UI_Best");
        Localization.SetLanguage(SystemLanguage.French);
        // French has no text of its own for this key and falls back to English, while Simplified
        // Chinese has its own.
        Assert.Equal(best, Localization.GetText("UI_Best"));
        Localization.SetLanguage(SystemLanguage.ChineseSimplified);
        Assert.NotEqual(best, Localization.GetText("UI_Best"));
        // A missing key returns the key followed by "No Text defined".
        Assert.Equal("UI_Nothing No Text defined", Localization.GetText("UI_Nothing"));
        // English is set back so the static language does not carry over into later checks.
        Localization.SetLanguage(Localization.LANGUAGE_ENGLISH);
    }
}
