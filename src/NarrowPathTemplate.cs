/*
 * Component exposing its serialized narrow path data as the template's PathData.
 */
using UnityEngine;

public class NarrowPathTemplate : PathTemplate
{
    public NarrowPathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
