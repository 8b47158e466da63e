/*
 * Base component whose Data returns the path description supplied by a subclass, or null here.
 */
using UnityEngine;

public class PathTemplate : MonoBehaviour
{
    public PathData Data
    {
        get { return OnGetPathData(); }
    }

    protected virtual PathData OnGetPathData()
    {
        return null;
    }
}
