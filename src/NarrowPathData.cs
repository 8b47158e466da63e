/*
 * Describes a single narrow path shifted sideways by a random horizontal offset. The copy
 * constructor clones the coin and star data, so each generated instance is independent of the
 * template. OnCreateNewData then draws the tile count and the offset, moves EndPos forward by the
 * path length and scatters coins and stars along it.
 */
using UnityEngine;

[System.Serializable]
public class NarrowPathData : PathData, INarrowPathData
{
    public int m_ShortestTileCount;

    public float m_MinX = -3.2f;
    public float m_MaxX = 3.2f;

    float mHorizontalOffset;

    public NarrowPathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos)
        : base(pRoadType, pStartPos, pEndPos, 0, default(PathSettings))
    {}

    public NarrowPathData(NarrowPathData pSource)
        : this(pSource.RoadType, pSource.StartPos, pSource.EndPos)
    {
        m_CoinData = pSource.m_CoinData.ShallowClone();
        if (pSource.mStarData != null) mStarData = pSource.mStarData.ShallowClone();
        m_TileCount = pSource.m_TileCount;
        HorizontalOffset = pSource.HorizontalOffset;

        m_MinX = pSource.m_MinX;
        m_MaxX = pSource.m_MaxX;

        Settings = pSource.Settings;
    }

    public float HorizontalOffset
    {
        get { return mHorizontalOffset; }
        set { mHorizontalOffset = value; }
    }

    protected override IPathData OnCreateNewData()
    {
        NarrowPathData holder = new NarrowPathData(this);

        // The + 1 makes m_TileCount itself reachable, since the integer Random.Range excludes its
        // maximum.
        holder.m_TileCount = Random.Range(m_ShortestTileCount, m_TileCount + 1);
                
        holder.HorizontalOffset = Random.Range(m_MinX, m_MaxX);
        
        holder.EndPos = Utility<object>.TransFowardThePath(holder.StartPos, holder.Length);

        holder.CoinData.GenerateCoinPos(holder.Length);

        if(holder.StarData != null)
        {
			holder.StarData.GenerateStarPos();
        }
        return holder;
    }

}
