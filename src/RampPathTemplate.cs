/*
 * Component exposing its serialized ramp path data as the template's PathData.
 */
using UnityEngine;

public class RampPathTemplate : PathTemplate
{
    public RampPathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
