/*
 * Describes the final path segment. A copy keeps the tile count, offset and settings.
 * OnCreateNewData draws a tile count between m_ShortestTileCount and m_TileCount inclusive, then
 * places EndPos that many tile lengths further along negative z.
 */
using UnityEngine;

[System.Serializable]
public class EndPathData : PathData, IEndPathData
{
    public int m_ShortestTileCount;

    float mHorizontalOffset;

    public EndPathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos)
        : base(pRoadType, pStartPos, pEndPos, 0, default(PathSettings))
    {}

    public EndPathData(EndPathData pSource)
        : this(pSource.RoadType, pSource.StartPos, pSource.EndPos)
    {
        m_TileCount = pSource.m_TileCount;
        HorizontalOffset = pSource.HorizontalOffset;

        Settings = pSource.Settings;
    }

    public float HorizontalOffset
    {
        get { return mHorizontalOffset; }
        set { mHorizontalOffset = value; }
    }

    protected override IPathData OnCreateNewData()
    {
        EndPathData holder = new EndPathData(this);

        holder.m_TileCount = Random.Range(m_ShortestTileCount, m_TileCount + 1);
        holder.EndPos = Utility<object>.TransFowardThePath(holder.StartPos, holder.Length);

        return holder;
    }
}
