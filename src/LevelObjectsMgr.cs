using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Keeps the built paths in order and sends back to the pool what the ball has passed.
/// </summary>
public class LevelObjectsMgr : MonoBehaviour
{
    private readonly List<IPath> mPaths = new List<IPath>(16);

    public void AddPath(IPath pPath)
    {
        pPath.Manager = this;
        mPaths.Add(pPath);
    }

    /// <summary>
    /// Recycles every path and in-use edge collider that the ball has wholly passed.
    /// </summary>
    public void RecyclePath()
    {
        RecycleBehind(GameMgr.Inst.Hero.transform.position.z);
    }

    /// <summary>
    /// Recycles all of them (round and level resets).
    /// </summary>
    public void RecycleChildren()
    {
        RecycleBehind(float.NegativeInfinity);
    }

    /// <summary>
    /// Forward is -z: what ends at pZ or behind it (a larger z) goes back to the pool.
    /// </summary>
    private void RecycleBehind(float pZ)
    {
        ModulePool pool = GameMgr.Inst.ObjectPool;
        for (int i = mPaths.Count - 1; i >= 0; i--)
        {
            if (!Utility.IsFurther(pZ, mPaths[i].PathData.EndPos.z)) continue;
            pool.Recycle(mPaths[i]);
            mPaths.RemoveAt(i);
        }

        foreach (EdgeCollider edge in pool.UsedColliders)
        {
            float farEndZ = Utility.TransFowardThePath(edge.Trans.position.z, Utility.GetMeshSize(edge.Trans).z * 0.5f);
            if (Utility.IsFurther(pZ, farEndZ)) pool.Recycle(edge);
        }
    }
}
