/*
 * Describes a two-lane narrow path where one randomly chosen lane is cut short. OnCreateNewData
 * copies the template, then draws a tile count and a broken-lane count. It gives the short count
 * to the chosen side and the full count to the other, then sets the lane offsets, the end position
 * and the coin and star placements. The overridden tile-count hooks feed LeftLength and
 * RightLength in the base class, so coins are spread over each lane's own length.
 */
using UnityEngine;

[System.Serializable]
public class BrokenNarrowPathData : DoubleNarrowPathData, IBrokenNarrowPathData
{
    protected int mLeftTileCount;
    protected int mRightTileCount;

    public int m_MinBrokenTileCount;
    public int m_MaxBrokenTileCount;

    Side mBrokenSide = Side.Left;

    public BrokenNarrowPathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos)
        : base(pRoadType, pStartPos, pEndPos)
    {}

    public BrokenNarrowPathData(BrokenNarrowPathData pSource)
        : base(pSource)
    {}

    public Side BrokenSide
    {
        get { return mBrokenSide; }
        set { mBrokenSide = value; }
    }

    protected override IPathData OnCreateNewData()
    {
        BrokenNarrowPathData holder = new BrokenNarrowPathData(this);

        // The integer Random.Range excludes its upper bound, hence the + 1: with
        // m_ShortestTileCount 3 and m_TileCount 5 this yields 3, 4 or 5.
        holder.m_TileCount = Random.Range(m_ShortestTileCount, m_TileCount + 1);
        int tilesCount = holder.m_TileCount;

        int brokenCount = Random.Range(m_MinBrokenTileCount, m_MaxBrokenTileCount + 1);

        bool isLeft = Utility<object>.RandomBool();
        holder.BrokenSide = isLeft ? Side.Left : Side.Right;

        if (isLeft)
        {
            holder.mLeftTileCount = brokenCount;
            holder.mRightTileCount = tilesCount;
        }
        else
        {
            holder.mLeftTileCount = tilesCount;
            holder.mRightTileCount = brokenCount;
        }

        holder.LeftOffset = Random.Range(m_LeftMinX, m_LeftMaxX);
        holder.RightOffset = Random.Range(m_RightMinX, m_RightMaxX);

        holder.EndPos = Utility<object>.TransFowardThePath(holder.StartPos, holder.Length);

        holder.LeftCoinData.GenerateCoinPos(holder.LeftLength);
        holder.RightCoinData.GenerateCoinPos(holder.RightLength);

        if (holder.StarData != null)
        {
            holder.StarData.GenerateStarPos();
        }

        return holder;
    }

    protected override int OnGetLeftTileCount()
    {
        return mLeftTileCount;
    }

    protected override int OnGetRightTileCount()
    {
        return mRightTileCount;
    }

}
