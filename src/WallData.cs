using UnityEngine;

/// <summary>
/// One wall of a path: x from the road centre, z the distance along the path from its start.
/// </summary>
[System.Serializable]
public class WallData
{
    public Vector3 m_Position;
    public WallType m_WallType;
    public Side m_Side;

    public WallData(Vector3 pPosition, WallType pWallType, Side pSide)
    {
        m_Position = pPosition;
        m_WallType = pWallType;
        m_Side = pSide;
    }

    public Vector3 Position
    {
        get { return m_Position; }
    }

    public WallType WallType
    {
        get { return m_WallType; }
    }

    public Side Side
    {
        get { return m_Side; }
    }
}
