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

    public int Count { get { return mObjects.Count; } }
    public int CountInUsing { get { return GetUsedObjects().Length; } }

    public void Create(int pCount, T pTemplate)
    {
        mTemplate = pTemplate;
        for (int i = 0; i < pCount; i++) NewObject();
    }

    public T GetNewObject()
    {
        T obj = mObjects.Find(o => !o.IsInUsing);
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

    public T[] GetUsedObjects() { return mObjects.FindAll(o => o.IsInUsing).ToArray(); }
    public T[] GetUnUsedObjects() { return mObjects.FindAll(o => !o.IsInUsing).ToArray(); }
    public T[] GetAllObjects() { return mObjects.ToArray(); }

    /// <summary>
    /// Whether this package made the object.
    /// </summary>
    public bool Holds(T pObject) { return mObjects.Contains(pObject); }

    /// <summary>
    /// The clone is woken once, so its Awake has cached its components before it idles inactive.
    /// </summary>
    private T NewObject()
    {
        T obj = Object.Instantiate(mTemplate);
        obj.gameObject.SetActive(true);
        obj.gameObject.SetActive(false);
        mObjects.Add(obj);
        return obj;
    }
}
