using UnityEngine;

/// <summary>
/// The star of a path: m_X is its x offset and m_Z its distance along the path from the start.
/// </summary>
[System.Serializable]
public class StarData : IShallowCloneable<StarData>
{
    public float m_X;
    public float m_Z;
    /// <summary>
    /// 1 to 3 on a level's stars.
    /// </summary>
    public int m_starNum;

    public StarData(Vector3 pPosition, int pStarNum)
    {
        m_X = pPosition.x;
        m_Z = pPosition.z;
        m_starNum = pStarNum;
    }

    /// <summary>
    /// x offset and distance along the path, as GenerateStarPos last set them.
    /// </summary>
    public Vector2 StarPositionOffsets { get; private set; }

    public void GenerateStarPos()
    {
        StarPositionOffsets = new Vector2(m_X, m_Z);
    }

    public StarData ShallowClone()
    {
        return new StarData(new Vector3(m_X, 0f, m_Z), m_starNum);
    }
}
