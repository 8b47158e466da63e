// One short test a job, played through the example's scene as a player plays it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;
using UnityEngine;
using Xunit;
using static Play;

public class Jobs
{
    [Fact]
    public void HomeThenEndlessRoundScoresWithDistance()
    {
        Fresh();
        // The home panel's text must name Start as a whole word somewhere after "buttons: " before
        // the tutorial is passed and a round starts.
        Assert.Matches(@"buttons: .*\bStart\b", Panel("StartUI"));
        Assert.False(Shown("RoundUI"));
        PastTutorial();
        StartRound();
        Assert.True(Gm.GameStarted);
        Assert.True(Shown("RoundUI"));
        Drive(2f);
        // The first sample is taken 2 s into the round, so the second 2 s window is compared
        // against a round already under way.
        int early = RoundData.Inst.Score;
        float z = Ball.z;
        Drive(2f);
        // The ball rolls toward negative z, so rolling on means z at least 100 below the first
        // sample.
        Assert.True(Ball.z < z - 100f, "the ball does not roll on");
        Assert.True(early > 0 && RoundData.Inst.Score > early, "score " + early + " then " + RoundData.Inst.Score);
        // The round UI must show exactly the integer score, with no prefix or formatting.
        Assert.Equal(RoundData.Inst.Score.ToString(), Gm.m_RoundUI.m_ScoreUI.text);
        NoErrors();
    }

    [Fact]
    public void TapTurnsBallAndRoadIsBuiltAheadAndRecycledBehind()
    {
        Fresh();
        PastTutorial();
        // With this seed the round draws left, the side that Begin's speed already runs.
        UnityEngine.Random.InitState(1);
        StartRound();
        Wait(0.5f);
        // before is the x change over 0.1 s, and its sign gives the side the ball runs: positive
        // is +x, the left side.
        float x0 = Ball.x;
        Wait(0.1f);
        float before = Ball.x - x0;
        // The ball runs the side its flag says (left is +x), which the follow camera turns to.
        Assert.Equal(before > 0f, Gm.m_Hero.IsForwardLeft);
        Host.PressMouse();
        Host.Step();
        Host.Step();
        // x0 is taken only after the press and two stepped frames, so the next 0.1 s window
        // measures motion after the press rather than the frame it lands in.
        x0 = Ball.x;
        Wait(0.1f);
        // The product of the two x changes is negative only when their signs differ, e.g. +3 then
        // -3 gives -9, so a tap must reverse the sideways run.
        Assert.True(before * (Ball.x - x0) < 0f, "a tap does not turn the ball");
        Assert.Equal(Ball.x > x0, Gm.m_Hero.IsForwardLeft);

        // The furthest tile's z is recorded before the long drive, so the road built ahead can be
        // measured against it.
        float furthest = Gm.m_Spawner.FurthestTile.transform.position.z;
        // Drive stops at z below -1500 or at the round's end; the second condition makes a round
        // that ended count as a failure, so the ball must get there still playing.
        Assert.True(Drive(30f, () => Ball.z < -1500f || !Gm.GameStarted) && Gm.GameStarted, "the round ended at " + Ball);
        // The furthest tile must now lie at least 1000 units further along negative z than before.
        Assert.True(Gm.m_Spawner.FurthestTile.transform.position.z < furthest - 1000f, "no road built ahead");
        // Sorting by start z from high to low orders the paths from the one furthest behind to the
        // one furthest ahead, because the road runs toward negative z.
        List<IPathData> road = Paths().Select(p => p.PathData).OrderByDescending(d => d.StartPos.z).ToList();
        // No path may end more than 250 units behind the ball, which holds only if passed paths
        // are taken off the road.
        Assert.All(road, d => Assert.True(d.EndPos.z < Ball.z + 250f, "a path the ball passed long ago is still out: ends at " + d.EndPos.z + ", ball at " + Ball.z));
        // Each path must start where the one before it ends, to two decimals, so the road has no
        // gap or overlap along z.
        for (int i = 1; i < road.Count; i++)
            Assert.Equal(road[i - 1].EndPos.z, road[i].StartPos.z, 2);
        NoErrors();
    }

    [Fact]
    public void BirdFliesAwayWhenTheBallRollsOntoItsTile()
    {
        Fresh();
        PastTutorial();
        // Birds sit in one tile of ten; with this seed the round's road has one early.
        UnityEngine.Random.InitState(11);
        StartRound();
        Tile tile = null;
        // The predicate picks the first tile in use with a bird whose z lies within half its
        // length less 1 of the ball, e.g. within 9 units for a length of 20; the assignment inside
        // the lambda keeps that tile for after Drive returns.
        Assert.True(Drive(30f, () => (tile = Gm.ObjectPool.NormalTiles.FirstOrDefault(t => t.IsInUsing && t.Bird != null
            && Math.Abs(t.Trans.position.z - Ball.z) < t.Length * 0.5f - 1f)) != null), "no bird met");
        Bird bird = tile.Bird;
        // The bird's position when the ball meets it is the reference for the climb and the
        // sideways distance checked below.
        Vector3 start = bird.Position;
        Animator animator = bird.GetComponent<Animator>();
        Drive(0.2f);
        // The animator stays enabled while the bird flies; its turning off is what the test reads
        // as the flight's end.
        Assert.True(animator.enabled);
        Assert.True(bird.Position.y > start.y, "the bird does not fly away");
        Assert.True(Drive(4f, () => !animator.enabled), "the bird's flight does not end");
        // The bird is still in use after its flight, not returned.
        Assert.True(bird.IsInUsing);
        // The bird's sideways travel must equal its m_FlyDistanceX to two decimals.
        Assert.Equal(bird.m_FlyDistanceX, Math.Abs(bird.Position.x - start.x), 2);
        NoErrors();
    }

    [Fact]
    public void RampBonusSpeedsTheBallUpAndTiltsTheCamera()
    {
        Fresh();
        PastTutorial();
        StartRound();
        // The screen text reports the camera at 20.0 before any ramp.
        Assert.Contains("camera 20.0", Scene.Screen());
        float last = 0f, z = Ball.z;
        // Each call of the predicate stores the distance covered since the call before in last and
        // moves z on, stopping once the ramp bonus flag is set.
        Assert.True(Drive(40f, () => { last = z - Ball.z; z = Ball.z; return GameData.Inst.IsRampPathPlayed; }), "no ramp bonus met");
        Host.Step();
        // The step after the bonus must cover 1.5 times the distance of the last one recorded
        // before it, within 0.05, e.g. 1.0 then 1.5 units.
        Assert.InRange((z - Ball.z) / last, 1.45f, 1.55f);
        // The scene's tilt, 384.5, is no whole number of 0.6 steps from 380.
        Drive(1f);
        Assert.Contains("camera 24.5", Scene.Screen());
        // The follow camera's local x angle must be 4.5, which is the 24.5 now shown less the 20.0
        // shown before the ramp.
        Assert.Equal(4.5f, Gm.m_ObjectFollowCamera.localEulerAngles.x, 2);
        Crash();
        Home();
        // After a crash and a return home, the camera text and angle must both be back to their
        // values at the start.
        Assert.Contains("camera 20.0", Scene.Screen());
        Assert.Equal(0f, Gm.m_ObjectFollowCamera.localEulerAngles.x, 2);
        NoErrors();
    }

    [Fact]
    public void CoinIsPickedUpAndWallOrRoadEdgeEndsTheRound()
    {
        Fresh();
        PastTutorial();
        StartRound();
        Assert.True(Drive(30f, () => GameData.Inst.Coins > 0), "no coin picked up");
        // The first pickup must add exactly one coin, and the round UI must show "1".
        Assert.Equal(1, GameData.Inst.Coins);
        Assert.Equal("1", Gm.m_RoundUI.m_CoinText.text);

        Assert.True(Drive(30f, () => !Gm.GameStarted, NearestWall), "the ball went through the walls");
        // A hidden ball renderer tells a wall end apart from a road-edge end, where the renderer
        // stays on and the fall sound plays.
        Assert.False(Gm.m_Hero.m_Renderer.enabled, "the round did not end on a wall");
        Wait(0.5f);
        Assert.True(Shown("EndUI"));
        Wait(1.1f);
        Home();

        StartRound();
        // The second round runs on its own; the third argument to Drive is now a constant 40
        // rather than NearestWall.
        Assert.True(Drive(20f, () => !Gm.GameStarted, () => 40f), "the ball did not leave the road");
        Assert.True(Gm.m_Hero.m_Renderer.enabled && AudioMgr.Inst.m_FallenAudio.isPlaying, "the round did not end at the road's edge");
        Wait(0.5f);
        Assert.True(Shown("EndUI"));

        // A level's last path has its edges too.
        Wait(1.1f);
        Home();
        Click("Checkpoint");
        Click("Level", 0);
        // Heading out from 30 short of the last path, the ball meets the side of the road before the finish line.
        Assert.True(Drive(120f, () => Paths().OfType<EndPath>().Any(p => Ball.z < p.PathData.StartPos.z + 30f)), "the level's last path not reached");
        // On the level's last path the round must still end within 20 s and show the level end
        // screen.
        Assert.True(Drive(20f, () => EndShown, () => 40f), "the ball left the level's last path and rolled on");
        // The missing win sprite shows the level was lost at the road's side, not finished.
        Assert.DoesNotContain(Gm.m_LevelWinSprite.name, Panel("LevelEndUI"));
        NoErrors();
    }

    [Fact]
    public void EndScreenShowsScoreBestAndNewRecordThenFirstGiftThenHome()
    {
        Fresh();
        PastTutorial();
        StartRound();
        Crash(3f);
        int best = GameData.Inst.BestScore;
        Assert.True(best > 0);
        EndUI end = Gm.m_GameOverUI;
        string shown = Panel("EndUI");
        // After the only round its score is the best score, so the score text must equal the
        // stored best.
        Assert.Equal(best.ToString(), end.m_ScoreText.text);
        Assert.Contains("\"" + end.m_BestScoreText.text + "\"", shown);
        // The best score text may carry words before it but must end with the number.
        Assert.EndsWith(best.ToString(), end.m_BestScoreText.text);
        Assert.Contains("\"" + end.m_NewRecord.text + "\"", shown);
        // The end screen of the first round offers the gift button.
        Assert.Contains(end.m_ButtonSprites.m_GiftSprite.name, shown);

        int coins = GameData.Inst.Coins;
        Click("Lottery");
        Wait(5.5f);
        // The gift adds 500 coins within 5.5 s, and the end screen's coin text must follow.
        Assert.Equal(coins + 500, GameData.Inst.Coins);
        Assert.Equal(GameData.Inst.Coins.ToString(), end.m_CoinText.text);
        Click("Share");
        // The newest SDK call must be the share with the best score, followed by a space.
        Assert.StartsWith("shareApp(I scored " + best + " ", IxlatorIAPSDK.Calls.Last());
        // Sharing must leave the best score unchanged.
        Assert.Equal(best, GameData.Inst.BestScore);

        Home();
        Assert.True(Shown("StartUI"));
        Assert.False(Shown("EndUI"));
        NoErrors();
    }

    [Fact]
    public void PauseThenResumeCountsDownBackToPlay()
    {
        Fresh();
        PastTutorial();
        StartRound();
        Drive(1f);
        Click("Pause");
        Assert.Matches(@"buttons: .*\bResume\b", Panel("RoundUI"));
        float z = Ball.z;
        Wait(2f);
        // Two seconds on the pause screen must not move the ball at all.
        Assert.Equal(z, Ball.z);

        Click("Resume");
        // The countdown starts at 3 right after Resume and shows 2 after 0.6 s, with the ball
        // still held.
        Assert.Contains("\"3\"", Panel("RoundUI"));
        Wait(0.6f);
        Assert.Contains("\"2\"", Panel("RoundUI"));
        Assert.Equal(z, Ball.z);
        Wait(1f);
        // After 1.6 s in all the countdown is gone, Resume is no longer a button, and the ball
        // rolls on.
        Assert.DoesNotMatch(@"\bResume\b", Panel("RoundUI"));
        Assert.False(Gm.m_RoundUI.m_CountdownText.gameObject.activeInHierarchy);
        Drive(0.5f);
        Assert.True(Ball.z < z - 10f, "the ball did not go on");
        Assert.True(Gm.GameStarted);

        // The phone sends the game to the background and back: the round waits on the pause screen.
        Scene.Do("background");
        Scene.Do("foreground");
        // z is taken after the return from the background, so the next second checks that the ball
        // waits rather than rolls.
        z = Ball.z;
        Wait(1f);
        Assert.Equal(z, Ball.z);
        Assert.Matches(@"buttons: .*\bResume\b", Panel("RoundUI"));
        NoErrors();
    }

    [Fact]
    public void TutorialPausesAtItsFirstDistanceGoesOnAtATapAndEndsHome()
    {
        Fresh();
        StartRound();
        Assert.True(Shown("TutorialUI"));
        // No Click button is offered while the ball runs toward the first pause distance.
        Assert.DoesNotMatch(@"\bClick\b", Panel("TutorialUI"));
        float first = Gm.GetComponent<TutorialController>().m_PauseDistances[0];
        Wait(3f);
        float z = Ball.z;
        // After 3 s the distance rolled (-z) must lie between the first pause distance and 5 units
        // past it, so the ball stopped there.
        Assert.InRange(-z, first, first + 5f);
        Wait(1f);
        Assert.Equal(z, Ball.z);
        Assert.Matches(@"buttons: .*\bClick\b", Panel("TutorialUI"));

        Click("Panel");
        Wait(0.5f);
        Assert.True(Ball.z < z - 5f, "a tap does not go on");
        // Up to 60 half-second waits (30 s), tapping whenever the tutorial panel offers Click,
        // until the home screen returns.
        for (int i = 0; i < 60 && !Shown("StartUI"); i++)
        {
            if (Panel("TutorialUI").Contains("Click")) Click("Panel");
            Wait(0.5f);
        }
        Assert.True(Shown("StartUI"), "the tutorial did not end home");
        Assert.False(Shown("TutorialUI"));
        // The finished tutorial counts as the first round since install.
        Assert.Equal(1, GameData.Inst.RoundCountSinceInstalled);
        NoErrors();
    }

    // Level 3 (button "Level 2", row 2 of Levels.csv) runs at 61, row 1 and the first row at 60; no row in the file
    // differs from both rows beside it (row 3 runs at 61 too). It opens when levels 1 and 2 are won.
    [Fact]
    public void LevelThreePlaysAtItsRowsSpeedToTheWinScreenKeepsStarsOpensLevelFourAndAwardsCoins()
    {
        const int level = 2;
        Fresh();
        PastTutorial();
        Click("Checkpoint");
        // At first only the button of level 0 is open on the level screen.
        Assert.Matches(@"buttons: .*\bLevel 0\b", Panel("CheckpointUI"));
        Assert.DoesNotMatch(@"\bLevel 1\b", Panel("CheckpointUI"));
        // Each level rolls at its row's speed (rows 0 to 2: 60, 60, 61, so that a level that took the row before or after
        // its own would roll at another speed in one of them).
        string[] rows = System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Levels.csv")).Where(l => l.Trim() != "").ToArray();
        for (int n = 0; n <= level; n++)
        {
            Click("Level", n);
            // The speed window opens only once the ball has moved off its start at all.
            Assert.True(Drive(5f, () => Ball.z < -0.01f));
            // The second after the first frame that moves, t = 2/60 to 61/60 s: the row's speed times 0.5 + 0.2 t, frame by frame.
            float z = Ball.z;
            Drive(1f);
            // The first comma-separated field of the row is its speed.
            int speed = int.Parse(rows[n].Split(',')[0]);
            // The expected distance is the row's speed times 0.605, which is the sum over frames 2
            // to 61 of 1/60 × (0.5 + 0.2 × k/60): 61 gives 36.905 and 60 gives 36.3, far apart for
            // a ±0.01 window.
            Assert.InRange(z - Ball.z, speed * 0.605f - 0.01f, speed * 0.605f + 0.01f);
            // Only the templates' stars, 1 to 3, are on the road (level 2's narrow path has none).
            Assert.All(OnRoad<Star>(), s => Assert.InRange(s.m_StarNum, 1, 3));
            // The last level stops here and is played on below, where its end is checked in
            // detail.
            if (n == level) break;
            // Each earlier level must reach its end screen within 120 s; Start on that screen
            // leads back to the level screen, as checked after the last level.
            Assert.True(Drive(120f, () => EndShown), "level " + n + " did not end");
            Wait(1.6f);
            Click("Start");
            Wait(3f);
        }
        Drive(2f);
        Assert.True(RoundData.Inst.Percent > 0);
        // In a level the score UI shows the percent followed by "%".
        Assert.Equal(RoundData.Inst.Percent + "%", Gm.m_RoundUI.m_ScoreUI.text);

        Assert.True(Drive(90f, () => EndShown), "the level did not end");
        Assert.Contains(Gm.m_LevelWinSprite.name, Panel("LevelEndUI"));
        // The ball wins at the finish line, where the percent's count reaches 100; the percent shown is the distance
        // last reported (every 20 frames).
        Assert.InRange(-Ball.z * 100f / (Gm.m_PathLenth - 20f), 100f, 100.5f);
        Assert.True(RoundData.Inst.Duration > 10f, "round time " + RoundData.Inst.Duration);
        Assert.True(RoundData.Inst.Percent >= 97, "percent at the end: " + RoundData.Inst.Percent);
        bool[] stars = GameData.Inst.Stars[level];
        // stars[0] is a flag apart from the picked-up stars, so the count skips it.
        int starCount = stars.Skip(1).Count(s => s);
        Assert.True(stars[0]);
        Assert.True(starCount > 0, "no star picked up");

        int coins = GameData.Inst.Coins;
        Wait(1.6f);
        Click("Start");
        Wait(3f);
        Assert.True(Shown("CheckpointUI"));
        // The award is 20 coins plus 10 for each star, e.g. 40 coins for two stars.
        Assert.Equal(coins + 20 + 10 * starCount, GameData.Inst.Coins);
        Assert.Equal(GameData.Inst.Coins.ToString(), Gm.m_CheckpointUI.m_CoinText.text);
        Assert.Matches(@"buttons: .*\bLevel 3\b", Panel("CheckpointUI"));
        // The won level's button image must no longer be the zero sprite.
        Assert.NotEqual(Gm.m_ButtonUI.m_SpriteZero, Gm.m_ButtonUI.m_Image[level].sprite);
        NoErrors();
    }

    [Fact]
    public void DailyChallengePlaysAndKeepsItsStars()
    {
        Fresh();
        PastTutorial();
        PlayLevel("Challenge", 1);
        // The challenge number is read after the play, and indexes the stored challenge stars.
        int n = GameData.Inst.LevelChallengeNum[0];
        Assert.Contains(Gm.m_LevelWinSprite.name, Panel("LevelEndUI"));
        bool[] stars = GameData.Inst.ChallengeStars[n];
        Assert.True(stars[0]);
        Assert.True(stars.Skip(1).Any(s => s), "no star picked up");
        Wait(1.6f);
        Click("Start");
        Wait(3f);
        // Challenge buttons go by tens, e.g. challenge 23 is button 2, whose number must turn
        // yellow.
        Assert.Equal(Color.yellow, Gm.m_ButtonUI.m_TextNum[n / 10].color);
        Assert.NotEqual(Gm.m_ButtonUI.m_SpriteZero, Gm.m_ButtonUI.m_ChallengeImage[n / 10].sprite);
        NoErrors();
    }

    [Fact]
    public void ShopSelectsOwnedBallRefusesMoneyBallAndLotteryUnlocksBallFor500()
    {
        Fresh();
        ToLotteryRound();
        // The lottery's locked balls are taken before the draw, so the one it unlocks can be found
        // among them.
        IShopItem[] locked = Shop.Inst.GetItem(ItemUnlockType.Lottery, false);
        int coins = GameData.Inst.Coins;
        Click("Lottery");
        // The lottery costs 500 coins.
        Assert.Equal(coins - 500, GameData.Inst.Coins);
        // Exactly one of the balls locked before the draw must now be activated.
        IShopItem won = Assert.Single(locked, i => i.IsActivated);
        Assert.Contains("\"" + won.DisplayName + "\"", Panel("Lottery"));
        Click("Confirm");
        // Confirm puts the won ball's material on the hero; Assert.Same compares references, not
        // contents.
        Assert.Same(Skin(won), Gm.m_Hero.m_Renderer.sharedMaterial);
        Home();

        // The first activated ball of the Other kind serves as an owned ball to select.
        IShopItem classic = Shop.Inst.GetItem(ItemUnlockType.Other, true)[0];
        Click("Shop");
        ShopTo(classic);
        Click("Confirm");
        // Choosing an owned ball closes the purchase panel and selects it without a sale.
        Assert.False(Shown("Purchase"));
        Assert.Same(Skin(classic), Gm.m_Hero.m_Renderer.sharedMaterial);

        IShopItem money = Shop.Inst.GetItem(ItemUnlockType.Money, false)[0];
        Click("Shop");
        ShopTo(money);
        Click("Confirm");
        // A money ball sends the purchase call, but without billing paid it stays inactive and its
        // price is not "Owned".
        Assert.Contains("purchase(" + money.ID + ")", IxlatorIAPSDK.Calls);
        Assert.False(money.IsActivated);
        Assert.NotEqual("Owned", Shop.Inst.m_PurchaseView.m_PriceText.text);
        Click("Cancel");
        // Cancel leaves the classic ball selected.
        Assert.Same(Skin(classic), Gm.m_Hero.m_Renderer.sharedMaterial);
        NoErrors();
    }

    [Fact]
    public void PaidBillingUnlocksAndSelectsTheGoldBallAndNoAdsTakesTheBannerAway()
    {
        Fresh();
        Wait(11f);
        // The banner shows after 11 s on the home screen.
        Assert.True(IxlatorIAPSDK.BannerShown);
        // Paid is set back in finally, so a failing assert does not leave it true for the other
        // tests.
        IxlatorIAPSDK.Paid = true;
        try
        {
            IShopItem gold = Shop.Inst.GetItem("Ball (30)");
            int coins = GameData.Inst.Coins;
            Click("Shop");
            ShopTo(gold);
            Click("Confirm");
            Assert.True(gold.IsActivated);
            Assert.Equal("Owned", Shop.Inst.m_PurchaseView.m_PriceText.text);
            // Buying the gold ball also adds 1000 coins.
            Assert.Equal(coins + 1000, GameData.Inst.Coins);
            Assert.Contains("Business $ 99 Item ball30 cart", GameAnalytics.Events);
            // A second Confirm on the owned gold ball selects it.
            Click("Confirm");
            Assert.Same(gold, Shop.Inst.SelectedItem);
            Assert.Same(Skin(gold), Gm.m_Hero.m_Renderer.sharedMaterial);

            Click("Ads");
            Assert.True(Shop.Inst.IsNoAds);
            Assert.DoesNotMatch(@"\bAds\b", Panel("StartUI"));
            Assert.False(IxlatorIAPSDK.BannerShown);
            Assert.Contains("Business  0 NoAds noads cart", GameAnalytics.Events);
            // The game started again keeps the gold ball's coins.
            Build();
            Assert.Equal(coins + 1000, GameData.Inst.Coins);
        }
        finally
        {
            IxlatorIAPSDK.Paid = false;
        }
        NoErrors();
    }

    [Fact]
    public void NoAdsIsRefusedAndSoundOffIsKept()
    {
        Fresh();
        Click("Ads");
        // Without paid billing the no-ads purchase is called but refused, so the Ads button stays
        // and the banner still shows.
        Assert.Contains("purchase(" + Shop.Inst.m_NoAdsProductID + ")", IxlatorIAPSDK.Calls);
        Assert.False(Shop.Inst.IsNoAds);
        Assert.Matches(@"buttons: .*\bAds\b", Panel("StartUI"));
        Wait(11f);
        Assert.True(IxlatorIAPSDK.BannerShown);

        Click("Settings");
        SettingsUI settings = Gm.m_HomeUI.m_SettingsUI as SettingsUI;
        Assert.Contains(settings.m_SoundOnSprite.name, Panel("SettingsUI"));
        Click("Sound");
        Assert.Contains(settings.m_SoundOffSprite.name, Panel("SettingsUI"));
        Assert.False(AudioMgr.Inst.m_BackGroundAudio.isPlaying);

        // After the game starts again, sound must still be off, in the stored setting, the music
        // and the settings panel.
        Build();
        Assert.False(AudioMgr.Inst.IsAudioOn);
        Assert.False(AudioMgr.Inst.m_BackGroundAudio.isPlaying);
        Click("Settings");
        Assert.Contains(settings.m_SoundOffSprite.name, Panel("SettingsUI"));
        // A level's win and its award play none of their sounds.
        Click("Back");
        PastTutorial();
        PlayLevel("Level", 0);
        Wait(1.6f);
        Click("Start");
        Wait(3f);
        // Passing true also checks audio sources on inactive children.
        Assert.DoesNotContain(AudioMgr.Inst.GetComponentsInChildren<AudioSource>(true), a => a.isPlaying);
        NoErrors();
    }

    [Fact]
    public void ProgressIsTheSameAfterTheGameStartsAgain()
    {
        Fresh();
        PastTutorial();
        StartRound();
        Crash(3f);
        Click("Lottery");
        Wait(4f);
        Home();
        PlayLevel("Level", 0);
        Wait(1.6f);
        Click("Start");
        Wait(3f);
        int coins = GameData.Inst.Coins, best = GameData.Inst.BestScore;
        // The stars are cloned, so the later comparison is against a copy taken before the
        // restart.
        bool[] stars = (bool[])GameData.Inst.Stars[0].Clone();
        Assert.True(coins > 0 && best > 0 && stars[0]);

        Build();
        Assert.Equal(coins, GameData.Inst.Coins);
        Assert.Equal(best, GameData.Inst.BestScore);
        Assert.Equal(stars, GameData.Inst.Stars[0]);
        Click("Checkpoint");
        Assert.Equal(coins.ToString(), Gm.m_CheckpointUI.m_CoinText.text);
        NoErrors();
    }

    [Fact]
    public void ResetSwitchesThemeSkippingOneThatForbidsTheBall()
    {
        Fresh();
        GraphicConfig[] themes = SceneMgr.Inst.m_GraphicConfigs;
        // The strict theme is the first whose list of forbidden ball names is not empty, and its
        // first name is the ball drawn below.
        int strict = Array.FindIndex(themes, t => t.m_InvalidBallNames != null && t.m_InvalidBallNames.Length > 0);
        string forbidden = themes[strict].m_InvalidBallNames[0];
        // The current theme is found by matching its camera colour against the camera's background
        // colour.
        int Theme() => Array.FindIndex(themes, t => t.m_CameraColor == SceneMgr.Inst.m_Camera.backgroundColor);

        PastTutorial();
        int first = Theme();
        ToLotteryRound();
        int second = Theme();
        // A reset moves the theme on by one and wraps, e.g. with 3 themes from 2 to 0.
        Assert.Equal((first + 1) % themes.Length, second);

        IShopItem[] locked = Shop.Inst.GetItem(ItemUnlockType.Lottery, false);
        int want = Array.FindIndex(locked, i => i.Name == forbidden);
        // Seeds are tried from 0 until the first Range draw over the locked balls gives the
        // forbidden ball's index; reseeding with that seed replays the same draw for the next call
        // with the same bounds.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(0, locked.Length) != want) continue;
            UnityEngine.Random.InitState(seed);
            break;
        }
        Click("Lottery");
        Click("Confirm");
        Assert.Equal(forbidden, Gm.CurrentPlayingShopItem.Name);
        // With the forbidden ball playing, the strict theme must be skipped right after the draw.
        Assert.NotEqual(strict, Theme());
        // As many resets as there are themes take the cycle all the way round, so every step where
        // the strict theme would come up is checked.
        for (int i = 0; i < themes.Length; i++)
        {
            Home();
            Assert.NotEqual(strict, Theme());
            StartRound();
            Crash();
        }
        NoErrors();
    }

    [Fact]
    public void AnalyticsRecordRoundEndAndLevelStart()
    {
        Fresh();
        PastTutorial();
        float start = Time.time;
        StartRound();
        Crash(3f);
        // The round's duration must be at least the 3 s of the crash and no more than the game
        // time since the round began.
        Assert.InRange(RoundData.Inst.Duration, 3f, Time.time - start);
        List<string> events = GameAnalytics.Events;
        Assert.Contains("Progression Start CloudBallRound", events);
        // Exactly one score-by-ID event for ID 0, and its last space-separated field is the score.
        string byId = Assert.Single(events, e => e.StartsWith("Design RoundScoreByID:0 "));
        int score = int.Parse(byId.Split(' ').Last());
        Assert.True(score > 0);
        // The round events hold score and duration times 0.1, truncated, e.g. a score of 237 gives
        // 23.
        Assert.Contains("Design Round:Round_Score " + (int)(score * 0.1f), events);
        Assert.Contains("Design Round:Round_Duration " + (int)(RoundData.Inst.Duration * 0.1f), events);

        Home();
        Click("Checkpoint");
        Click("Level", 0);
        // The first level's button starts progression for Level:1001.
        Assert.Contains("Progression Start Level:1001", events);
        NoErrors();
    }

    //--------------------------------------------------------------------------------

    // The tutorial, a round and its first gift (500 coins), then a round whose end offers the lottery.
    static void ToLotteryRound()
    {
        // The tutorial is passed only on a game that has played no round yet.
        if (GameData.Inst.RoundCountSinceInstalled == 0) PastTutorial();
        StartRound();
        Crash();
        Click("Lottery");
        Wait(4f);
        Home();
        StartRound();
        Crash();
        // The second round's end must offer the lottery.
        Assert.Equal(RoundEndOperationType.Lottery, RoundMgr.Inst.OperationType);
    }

    // From the home screen: a level or challenge button of the level screen, played to its end.
    static void PlayLevel(string button, int arg)
    {
        Click("Checkpoint");
        Click(button, arg);
        Assert.True(Drive(120f, () => EndShown), button + " " + arg + " did not end");
    }

    // Steps the purchase panel to the item.
    static void ShopTo(IShopItem item)
    {
        // Up to 20 Next clicks, stopping once the panel shows the item's name; the assert after
        // fails if it never does.
        for (int i = 0; i < 20 && Shop.Inst.m_PurchaseView.m_NameText.text != item.DisplayName; i++) Click("Next");
        Assert.Equal(item.DisplayName, Shop.Inst.m_PurchaseView.m_NameText.text);
    }

    /// <summary>
    /// The skin is the shared material on the item's own renderer, compared by reference against
    /// the hero's.
    /// </summary>
    static Material Skin(IShopItem item) => item.Trans.GetComponent<Renderer>().sharedMaterial;

    // The spawner's manager's paths.
    static IEnumerable<IPath> Paths()
    {
        // Takes the first non-public instance field of LevelObjectsMgr whose type is assignable to
        // IList and casts its entries to IPath; the cast throws if an entry is not one.
        FieldInfo f = typeof(LevelObjectsMgr).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(x => typeof(IList).IsAssignableFrom(x.FieldType));
        return ((IList)f.GetValue(Gm.m_Spawner.m_Mgr)).Cast<IPath>();
    }
}
