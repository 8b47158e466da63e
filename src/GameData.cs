/*
 * Process-wide singleton holding player progress: best score, coin total, per-level star flags,
 * challenge counts and round counters, plus a reference to the level generator. The instance is
 * created when the class is first used, and nothing in the class reassigns it. It only stores
 * values and does no loading or saving itself. The list and array properties stay null until
 * something assigns them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData { 
    private static GameData _inst = new GameData();

    public static GameData Inst
    {
        get { return _inst; }
    }

    public float SlidingArea
    {
        get;
        set;
    }

    int mBestScore;

    public int BestScore
    {
        get { return mBestScore; }
        set { mBestScore = value; }
    }

    public int LastScore
    {
        get;
        set;
    }

    public int Coins
    {
        get;
        set;
    }


    public List<bool[]> Stars
    {
        get;
        set;
    }

    public List<bool[]> ChallengeStars
    {
        get;
        set;
    }

    public int [] LevelChallengeNum
    {
        get;
        set;
    }


    public int BestDistance
    {
        get;
        set;
    }

    public int RoundCount
    {
        get;
        set;
    }

    public int RoundCountSinceInstalled
    {
        get;
        set;
    }

    public bool LevelRoundWhether
    {
        get;
        set;
    }

    public bool IsRampPathPlayed
    {
        get;
        set;
    }
    

    public LevelGenerator m_LevelGenerator;
}
