using UnityEngine;
/// <summary>
/// Two narrow lanes, one of them broken off early; its child "Edge" trigger is put past the
/// broken lane's end.
/// </summary>
public class BrokenNarrowPath : DoubleNarrowPath, IBrokenNarrowPath
{
    public Collider m_BrokenPathCollider;

    public Collider BrokenPathCollider
    {
        get { return m_BrokenPathCollider; }
    }
}
