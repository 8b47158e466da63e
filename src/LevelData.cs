/*
 * Collects one level's generated path pieces in the order they are added, along with the level's
 * start and end positions. Length is the z distance between those positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData
{
    List<IPathData> mPathData = new List<IPathData>();

    public LevelData(Vector3 pStartPos, Vector3 pEndPos)
    {
        StartPos = pStartPos;
        EndPos = pEndPos;
    }

    public Vector3 StartPos
    {
        get;
        set;
    }

    public Vector3 EndPos
    {
        get;
        set;
    }

    public IPathData[] Data
    {
        get
        {
            // Gives null, not an empty array, when nothing has been added, and a new array on each
            // call.
            return mPathData.Count > 0 ? mPathData.ToArray() : null;
        }
    }

    public float Length
    {
        get
        {
            return Mathf.Abs(EndPos.z - StartPos.z);
        }
    }

    public void AddData(IPathData pData)
    {
        mPathData.Add(pData);
    }

    public void Clear()
    {
        mPathData.Clear();
    }
}
