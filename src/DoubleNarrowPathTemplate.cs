/*
 * Component exposing its serialized double narrow path data as the template's PathData.
 */
using UnityEngine;

public class DoubleNarrowPathTemplate : PathTemplate
{
    public DoubleNarrowPathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
