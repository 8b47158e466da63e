/*
 * Describes a path made of two parallel narrow lanes, each with its own horizontal offset and coin
 * layout, plus optional star data. The copy constructor clones the coin and star data, so each
 * generated instance can be randomized without touching the template. OnCreateNewData then draws
 * the tile count and the two lane offsets, moves EndPos forward by the total length and scatters
 * coins along each lane. Lane lengths come from virtual tile-count hooks; by default both return
 * m_TileCount, and subclasses can override them per side.
 */
using UnityEngine;

[System.Serializable]
public class DoubleNarrowPathData : PathData, IDoubleNarrowPathData
{
    /// <summary>
    /// Lower bound for the random tile count. m_TileCount acts as the inclusive upper bound in
    /// OnCreateNewData.
    /// </summary>
    public int m_ShortestTileCount;

    public CoinData m_LeftCoinData;
    public CoinData m_RightCoinData;

    public StarData m_StarData;

    /// <summary>
    /// Ranges the lane offsets are drawn from. By default the left range lies at negative x and the
    /// right range at positive x.
    /// </summary>
    public float m_LeftMinX = -3.2f;
    public float m_LeftMaxX = -1f;
    public float m_RightMinX = 1f;
    public float m_RightMaxX = 3.2f;

    float mLeftOffset;
    float mRightOffset;

    public DoubleNarrowPathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos)
        : base(pRoadType, pStartPos, pEndPos, 0, default(PathSettings))
    {
        m_LeftCoinData = new CoinData(0);
        m_RightCoinData = new CoinData(0);
    }

    public DoubleNarrowPathData(DoubleNarrowPathData pSource)
        : this(pSource.RoadType, pSource.StartPos, pSource.EndPos)
    {
        m_CoinData = pSource.m_CoinData.ShallowClone();
        m_LeftCoinData = pSource.m_LeftCoinData.ShallowClone();
        m_RightCoinData = pSource.m_RightCoinData.ShallowClone();

        if (pSource.m_StarData != null)
        {
            m_StarData = pSource.m_StarData.ShallowClone();
        }

        m_TileCount = pSource.m_TileCount;
        LeftOffset = pSource.LeftOffset;
        RightOffset = pSource.RightOffset;

        m_LeftMinX = pSource.m_LeftMinX;
        m_LeftMaxX = pSource.m_LeftMaxX;
        m_RightMinX = pSource.m_RightMinX;
        m_RightMaxX = pSource.m_RightMaxX;

        Settings = pSource.Settings;
    }

    public float LeftOffset
    {
        get { return mLeftOffset; }
        set { mLeftOffset = value; }
    }

    public float RightOffset
    {
        get { return mRightOffset; }
        set { mRightOffset = value; }
    }

    public int LeftTileCount
    {
        get { return OnGetLeftTileCount(); }
    }

    public int RightTileCount
    {
        get { return OnGetRightTileCount(); }
    }
    
    public float LeftLength
    {
        get
        {
            // This is the same per-tile length that PathData.Length uses for narrow road types, so
            // a lane of 3 tiles is 120.00003 units long.
            float tileLength = 40.00001f;
            return LeftTileCount * tileLength;
        }
    }

    public float RightLength
    {
        get
        {
            float tileLength = 40.00001f;
            return RightTileCount * tileLength;
        }
    }

    public CoinData LeftCoinData
    {
        get { return m_LeftCoinData; }
        set { m_LeftCoinData = value; }
    }

    public CoinData RightCoinData
    {
        get { return m_RightCoinData; }
        set { m_RightCoinData = value; }
    }
    
    public StarData StarData
    {
        get { return m_StarData; }
        set { m_StarData = value; }
    }

    protected override IPathData OnCreateNewData()
    {
        DoubleNarrowPathData holder = new DoubleNarrowPathData(this);

        holder.m_TileCount = Random.Range(m_ShortestTileCount, m_TileCount + 1);

        holder.LeftOffset = Random.Range(m_LeftMinX, m_LeftMaxX);
        holder.RightOffset = Random.Range(m_RightMinX, m_RightMaxX);

        // TransFowardThePath subtracts the length from z, so the path extends toward negative z.
        holder.EndPos = Utility<object>.TransFowardThePath(holder.StartPos, holder.Length);

        holder.LeftCoinData.GenerateCoinPos(holder.LeftLength);
        holder.RightCoinData.GenerateCoinPos(holder.RightLength);

        if (holder.StarData != null)
        {
            holder.StarData.GenerateStarPos();
        }

        return holder;
    }

    protected virtual int OnGetLeftTileCount()
    {
        return m_TileCount;
    }

    protected virtual int OnGetRightTileCount()
    {
        return m_TileCount;
    }
}
