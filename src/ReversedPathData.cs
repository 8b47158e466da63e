using System;
using UnityEngine;

[System.Serializable]
public class ReversedPathData : PathData, IReversedPathData
{
    public ReversedPathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos, int pWallCount)
        : base(pRoadType, pStartPos, pEndPos, pWallCount, new PathSettings())
    {
        IsWallReversed = false;
    }

    public ReversedPathData(ReversedPathData pSource)
        : base(pSource)
    {
        if (pSource.mStarData != null)
        {
            mStarData = pSource.mStarData.ShallowClone();
        }

        IsWallReversed = false;
    }

    public bool IsWallReversed
    {
        get;
        set;
    }

    /// <summary>
    /// IsWallReversed is a coin flip, because the max + 1 makes the roll 0 or 1.
    /// </summary>
    protected override IPathData OnCreateNewData()
    {
        ReversedPathData holder = new ReversedPathData(this);

        int min = 0;
        int max = 1;

        int value = UnityEngine.Random.Range(min, max + 1);

        holder.IsWallReversed = value == min;

        StarData starHolder = holder.StarData;

        // Mirrors every wall across x = 0 when IsWallReversed is set.
        if (holder.IsWallReversed) holder.ReverseWalls();

        holder.CoinData.GenerateCoinPos(holder.Length);

        if(starHolder != null)
        {
            starHolder.GenerateStarPos();
        }

        return holder;
    }

    void ReverseStar()
    {
        float xPos = mStarData.m_X;
        xPos = -xPos;
        mStarData.m_X = xPos;
    }
    /// <summary>
    /// The sign of x is flipped, so a wall at x = 2.5 moves to -2.5. The flipped walls are this
    /// holder's own copies, so the template's walls stay as they are.
    /// </summary>
    void ReverseWalls()
    {
        WallData[] wallData = m_WallData;
        m_WallData = new WallData[wallData.Length];

        for (int i = 0; i < wallData.Length; i++)
        {
            Vector3 temp = wallData[i].Position;
            temp.x = -temp.x;
            m_WallData[i] = new WallData(temp, wallData[i].WallType, wallData[i].Side);
        }
    }
}
