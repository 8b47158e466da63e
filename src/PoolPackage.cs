using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Clones of one template. An idle clone is inactive and not IsInUsing; when none is idle, one
/// more is instantiated.
/// </summary>
public class PoolPackage<T> : IPoolPackage<T> where T : Component, IReturnable
{
    private readonly List<T> mObjects = new List<T>();
    private T mTemplate;

    /// <summary>
    /// Raised with each new clone, once it idles in the pool.
    /// </summary>
    public event System.Action<T> cloned;

    public int Count { get { return mObjects.Count; } }
    public int CountInUsing { get { return GetUsedObjects().Length; } }

    public void Create(int pCount, T pTemplate)
    {
        mTemplate = pTemplate;
        for (int i = 0; i < pCount; i++) NewObject();
    }

    public T GetNewObject()
    {
        T obj = null;
        foreach (T o in mObjects)
        {
            if (!o.IsInUsing)
            {
                obj = o;
                break;
            }
        }
        if (obj == null) obj = NewObject();
        obj.IsInUsing = true;
        obj.gameObject.SetActive(true);
        obj.Dequeued();
        return obj;
    }

    /// <summary>
    /// Recycling an idle object does nothing, so Enqueued runs once per use.
    /// </summary>
    public void Recycle(T pObject)
    {
        if (!pObject.IsInUsing) return;
        pObject.Enqueued();
        pObject.IsInUsing = false;
        pObject.gameObject.SetActive(false);
    }

    public void Clear()
    {
        foreach (T obj in mObjects) Object.Destroy(obj.gameObject);
        mObjects.Clear();
    }

    public T[] GetUsedObjects() { return GetObjects(true); }
    public T[] GetUnUsedObjects() { return GetObjects(false); }
    public T[] GetAllObjects() { return mObjects.ToArray(); }

    /// <summary>
    /// Recycles the object and answers true when this package made it.
    /// </summary>
    public bool TryRecycle(IReturnable pObject)
    {
        T obj = pObject as T;
        if (obj == null || !mObjects.Contains(obj)) return false;
        Recycle(obj);
        return true;
    }

    private T[] GetObjects(bool pInUsing)
    {
        List<T> list = new List<T>();
        foreach (T obj in mObjects)
        {
            if (obj.IsInUsing == pInUsing) list.Add(obj);
        }
        return list.ToArray();
    }

    /// <summary>
    /// The clone is woken once, so its Awake has cached its components, then goes through the same
    /// enqueued step as a returned object before it idles inactive.
    /// </summary>
    private T NewObject()
    {
        T obj = Object.Instantiate(mTemplate);
        obj.gameObject.SetActive(true);
        obj.Enqueued();
        obj.gameObject.SetActive(false);
        mObjects.Add(obj);
        if (cloned != null) cloned(obj);
        return obj;
    }
}
