/*
 * Base description of one path segment: road type, tile count, walls, coins, optional stars, start
 * and end positions, and settings. Length is the tile count times a tile length chosen by road
 * type. CreateNewData delegates to the virtual OnCreateNewData, so each subclass can produce its
 * own randomized copy of a serialized template. The base version copies the template and
 * randomizes only coin and star placement. The copy shares the template's wall array reference
 * rather than copying it.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class PathData : IPathData
{
    public int m_TileCount;
    public RoadType m_RoadType;
    public WallData[] m_WallData;
    public CoinData m_CoinData;
    public PathSettings m_PathSettings;

    protected StarData mStarData;

    Vector3 m_StartPosition;
    Vector3 m_EndPosition;

    public PathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos, int pWallCount, PathSettings pSettings)
    {
        // A negative count throws. Zero gives an empty wall array, for which FirstWall and
        // LastWall return null.
        if (pWallCount < 0)
        {
            throw new System.ArgumentOutOfRangeException("Invalid wall count parameter!");
        }

        m_WallData = new WallData[pWallCount];
        m_CoinData = new CoinData(0);

        // The tile count defaults to two until a serialized or copied value replaces it.
        m_TileCount = 2;
        m_RoadType = pRoadType;
        m_StartPosition = pStartPos;
        m_EndPosition = pEndPos;
        m_PathSettings = pSettings;
    }

    public PathData(PathData pSource)
        : this(pSource.RoadType, pSource.StartPos, pSource.EndPos, pSource.m_WallData.Length, pSource.Settings)
    {
        m_WallData = pSource.WallData;
        m_CoinData = pSource.m_CoinData.ShallowClone();

        if (pSource.mStarData != null)
        {
            mStarData = pSource.mStarData.ShallowClone();
        }

        m_TileCount = pSource.m_TileCount;
    }

    public Vector3 StartPos
    {
        get { return m_StartPosition; }
        set { m_StartPosition = value; }
    }

    public Vector3 EndPos
    {
        get { return m_EndPosition; }
        set { m_EndPosition = value; }
    }

    public float Length
    {
        get
        {
            float length = 0;

            switch (m_RoadType)
            {
                case RoadType.Narrow:
                case RoadType.DoubleNarrow:
                case RoadType.BrokenNarrow:
                    // With m_TileCount 2, a narrow road is 80.00002 long and a normal or ramp road
                    // is 407.9652 long; any other road type gives 0.
                    length = 40.00001f;
                    break;

                case RoadType.Normal:
                case RoadType.Ramp:
                    length = 203.9826f;
                    break;

                default:
                    break;
            }

            return m_TileCount * length;
        }
    }

    public RoadType RoadType
    {
        get { return m_RoadType; }
        set { m_RoadType = value; }
    }

    public WallData[] WallData
    {
        get { return m_WallData; }
    }

    public WallData FirstWall
    {
        get { return m_WallData.Length > 0 ? m_WallData.First() : null; }
    }

    public WallData LastWall
    {
        get { return m_WallData.Length > 0 ? m_WallData.Last() : null; }
    }

    public int TileCount
    {
        get
        {
            return m_TileCount;
        }
    }
    
    public CoinData CoinData
    {
        get { return m_CoinData; }
    }

	public StarData StarData
	{
		get { return mStarData; }
		set { mStarData = value; }
	}

    public PathSettings Settings
    {
        get { return m_PathSettings; }
        set { m_PathSettings = value; }
    }

    public IPathData CreateNewData()
    {
        return OnCreateNewData();
    }

    protected virtual IPathData OnCreateNewData()
    {
		PathData holder = new PathData(this);
	
		CoinData coinHolder = holder.CoinData;
        StarData starHolder = holder.StarData;

		coinHolder.GenerateCoinPos(holder.Length);

		if(starHolder != null)
		{
			starHolder.GenerateStarPos();
		}

        return holder;
    }
}
