/*
 * Describes a ramp segment with a direction, separate settings for a bonus area, and BonusData for
 * a bonus position. OnCreateNewData copies the template, scatters coins and stars over the ramp's
 * length and draws a fresh random bonus position from the template's BonusData.
 */
using UnityEngine;

[System.Serializable]
public class RampPathData : PathData, IRampPathData
{
    public PathSettings m_BonusPathSettings;

    public BonusData m_BonusData;
    public RampDirection m_Direction = RampDirection.Downward;

    public RampPathData(RoadType pRoadType, Vector3 pStartPos, Vector3 pEndPos, int pWallCount)
        : base(pRoadType, pStartPos, pEndPos, pWallCount, new PathSettings())
    {
        m_BonusPathSettings = new PathSettings();
        // BonusData is a struct, so this only zeroes its ranges.
        m_BonusData = new BonusData();
    }

    public RampPathData(RampPathData pSource)
        : base(pSource)
    {
        m_Direction = pSource.Direction;
        m_BonusPathSettings = pSource.BonusSettings;
        m_BonusData = pSource.BonusData.ShallowClone();
    }

    public RampDirection Direction
    {
        get { return m_Direction; }
        set { m_Direction = value; }
    }

    public PathSettings BonusSettings
    {
        get { return m_BonusPathSettings; }
        set { m_BonusPathSettings = value; }
    }

    public BonusData BonusData
    {
        get { return m_BonusData; }
        set { m_BonusData = value; }
    }

    protected override IPathData OnCreateNewData()
    {
        RampPathData temp = new RampPathData(this);

        temp.CoinData.GenerateCoinPos(temp.Length);
        // StarData must be set on the template, since it is used here directly.
        temp.StarData.GenerateStarPos();
        temp.BonusData = m_BonusData.CreateNewData();

        return temp;
    }
}
