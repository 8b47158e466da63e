/*
 * Component exposing its serialized reversed path data as the template's PathData.
 */
using UnityEngine;

public class ReversedPathTemplate : PathTemplate
{
    public ReversedPathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
