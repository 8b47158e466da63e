/// <summary>
/// Singleton holding the state of the current round: status, score, coins, distance, timing and a
/// new-record flag. Reset clears most of these between rounds but leaves GameStatus, Percent and
/// WinTime unchanged.
/// </summary>
public class RoundData
{
    private static RoundData _inst = new RoundData();

    public static RoundData Inst
    {
        get
        {
            return _inst;
        }
    }

    public RoundStatus GameStatus
    {
        get;
        set;
    }

    public int Score
    {
        get;
        set;
    }

    public int Percent
    {
        get;
        set;
    }

    public int Coins
    {
        get;
        set;
    }

    public int Distance
    {
        get;
        set;
    }

    public void Reset()
    {
        Score = 0;
        Coins = 0;
        Distance = 0;
        StartTime = 0;
        EndTime = 0;
        IsNewRecord = false;
    }

    public float StartTime
    {
        get;
        set;
    }

    public float EndTime
    {
        get;
        set;
    }

    public float WinTime
    {
        get;
        set;
    }

    public float Duration
    {
        get
        {
            // Computed on each read: with StartTime 12.5 and EndTime 70 it reports 57.5.
            return EndTime - StartTime;
        }
    }

    public bool IsNewRecord
    {
        get;
        set;
    }
}
