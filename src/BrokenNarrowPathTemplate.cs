/*
 * Component exposing its serialized broken narrow path data as the template's PathData.
 */
using UnityEngine;

public class BrokenNarrowPathTemplate : PathTemplate
{
    public BrokenNarrowPathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
