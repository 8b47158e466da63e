/*
 * Stores a coin count, an x range and an array of per-coin offsets from the road origin. Copies
 * carry only the settings and get a fresh array, which GenerateCoinPos fills with random offsets.
 */
using UnityEngine;

[System.Serializable]
public class CoinData : IShallowCloneable<CoinData>, System.ICloneable
{
    public int m_CoinCount;

    public float m_MinX;
    public float m_MaxX;

    Vector2[] mCoinPositions;

    public CoinData(int pCoinCount)
    {
        m_CoinCount = 0;
        m_MinX = 0;
        m_MaxX = 0;

        mCoinPositions = new Vector2[pCoinCount];
    }
    
    public CoinData(CoinData pSource)
        : this (pSource.m_CoinCount)
    {
        m_CoinCount = pSource.m_CoinCount;
        m_MinX = pSource.m_MinX;
        m_MaxX = pSource.m_MaxX;
    }

    public object Clone()
    {
        return new CoinData(this);
    }

    public CoinData ShallowClone()
    {
        return new CoinData(this);
    }

    public Vector2[] CoinPositionOffsets
    {
        get { return mCoinPositions; }
    }

    /// <summary>
    /// x is drawn from [m_MinX, m_MaxX]. y runs from 0 up to pRoadLength along the road.
    /// </summary>
    public void GenerateCoinPos(float pRoadLength)
    {            
        for (int a = 0; a < mCoinPositions.Length; a++)
        {
            // Vector2 is a struct, so the element is read, changed and written back.
            Vector2 lPos = mCoinPositions[a];

            lPos.x = Random.Range(m_MinX, m_MaxX);
            lPos.y = Random.Range(0, pRoadLength);

            mCoinPositions[a] = lPos;
        }
    }
}
