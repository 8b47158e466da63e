/*
 * Component exposing its serialized end path data as the template's PathData.
 */
using UnityEngine;

public class EndPathTemplate : PathTemplate
{
    public EndPathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
