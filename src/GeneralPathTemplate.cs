/*
 * Component exposing a plain serialized PathData as the template's data.
 */
using UnityEngine;

public class GeneralPathTemplate : PathTemplate
{
    public PathData m_PathData;

    protected override PathData OnGetPathData()
    {
        return m_PathData;
    }
}
