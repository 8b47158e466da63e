/*
 * Holds an x/z rectangle and produces copies with a random Position inside it. CreateNewData
 * clones the ranges and draws one point, so the source's own Position is left as it was.
 */
using UnityEngine;

[System.Serializable]
public struct BonusData : IShallowCloneable<BonusData>, ITemplateData<BonusData>
{
    public float m_MinX;
    public float m_MaxX;
    public float m_MinZ;
    public float m_MaxZ;

    public BonusData(BonusData pSource)
    {
        m_MinX = pSource.m_MinX;
        m_MaxX = pSource.m_MaxX;
        m_MinZ = pSource.m_MinZ;
        m_MaxZ = pSource.m_MaxZ;

        // The copy does not take the source's Position; only CreateNewData assigns one.
        Position = Vector2.zero;
    }

    public Vector2 Position
    {
        get;
        set;
    }

    public BonusData CreateNewData()
    {
        //Clone itself.
        BonusData holder = ShallowClone();

        float x = Random.Range(m_MinX, m_MaxX);
        float z = Random.Range(m_MinZ, m_MaxZ);

        holder.Position = new Vector2(x, z);

        return holder;
    }

    public BonusData ShallowClone()
    {
        return new BonusData(this);
    }
}
