/*
 * Groups the pooled pieces on one stretch of road: tiles, coins, stars and a PathCollider. It
 * tracks a nearest z from its path data and a furthest z from added tiles. Subclasses extend child
 * listing, recycling and entry through protected virtual hooks that the public Enqueued, Dequeued,
 * SetColliderOnChildren and Enter methods call. Returning the path to the pool recycles its coins,
 * stars and tiles through GameMgr.Inst.ObjectPool and clears the lists.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// path for tiles(road) on
/// 甬道
/// </summary>
public class Path : MonoBehaviour, IReturnable, IPath
{
    #region field
    public PathCollider m_PathCollider;
    protected IPathData mPathData;
    protected LevelObjectsMgr mManager;
    protected List<Tile> mTiles = new List<Tile>(8);
    protected List<Coin> mCoins = new List<Coin>(32);
    protected List<Star> mStars = new List<Star>(10);
    /// <summary>
    /// Starts at float.MaxValue and changes only through SetZ as tiles are added.
    /// </summary>
    protected float mFurthestZ = float.MaxValue;
    protected float mNearestZ = float.MaxValue;
    protected bool mIsInUsing;

    private Transform mCatchedTrans;
    #endregion


    #region method
    public IReturnable[] AllChildren { get { return OnGetAllChildren(); } }

    /// <summary>
    /// These getters return null rather than an empty array when nothing was added, and a fresh
    /// array copy otherwise.
    /// </summary>
    public Coin[] Coins { get { int count = mCoins.Count; return count > 0 ? mCoins.ToArray() : null; } }
    public Star[] Stars { get { int count = mStars.Count; return count > 0 ? mStars.ToArray() : null; } }

    public LevelObjectsMgr Manager { get { return mManager; } set { mManager = value; } }

    public IPathData PathData
    {
        get { return mPathData; }
        // NearestZ follows the start z of the data. Assigning null leaves the previous value.
        set { mPathData = value; if(mPathData != null) mNearestZ = mPathData.StartPos.z; }
    }

    public PathCollider Collider
    {
        get { return m_PathCollider; }
        // Links the collider back to this path so a hit on it can be traced to its path.
        set { m_PathCollider = value; if (m_PathCollider != null) m_PathCollider.Path = this; }
    }

    public Tile[] Tiles { get { int count = mTiles.Count; return count > 0 ? mTiles.ToArray() : null; } }
    public Transform Trans
    {
        // Falls back to the transform lookup if accessed before Awake has cached it.
        get { if (mCatchedTrans == null) return transform; return mCatchedTrans; }
    }

    /// <summary>
    /// the furthest z position on path
    /// 路线的最远处
    /// </summary>
    public float FurthestZ { get { return mFurthestZ; } }

    /// <summary>
    /// the nearest z position on path
    /// 路线的最近处
    /// </summary>
    public float NearestZ { get { return mNearestZ; } }


    public bool IsInUsing
    {
        get
        {
            return mIsInUsing;
        }
        set
        {
            mIsInUsing = value;
        }
    }

    /// <summary>
    /// cache some properties we need to use frequently
    /// cache 其他类里需要直接访问的属性 不再定义类工厂方法
    /// </summary>
    protected virtual void Awake()
    {
        mCatchedTrans = transform;
    }

    public void AddCoin(Coin pCoin)
    {
        mCoins.Add(pCoin);
    }

    public void AddStar(Star pStar)
    {
        mStars.Add(pStar);
    }

    public void AddTile(Tile pTile)
    {
        mTiles.Add(pTile);
        SetZ(pTile.Trans);
    }

    /// <summary>
    /// get all the child needs recycled
    /// </summary>
    /// <returns>all the objects to be recycled 需要回收的所有对象</returns>
    protected virtual IReturnable[] OnGetAllChildren()
    {
        // Counts the collider as one child when present. For example, 2 coins, 1 tile and a
        // collider give 4. With nothing at all, null is returned.
        int length = mCoins.Count + mTiles.Count + mStars.Count + (Collider == null ? 0 : 1); if (length == 0) return null;
        List<IReturnable> list = new List<IReturnable>(length);
        // Order is coins, stars, tiles, then the collider. Subclasses append their own pieces
        // after this list.
        if (mCoins.Count > 0)
        {
            foreach (Coin coin in mCoins) list.Add(coin);
        }

        if (mStars.Count > 0)
        {
            foreach (Star star in mStars) list.Add(star);
        }

        if (mTiles.Count > 0)
        {
            foreach (Tile tile in mTiles) list.Add(tile);
        }
        if (Collider != null) list.Add(Collider);
        return list.ToArray();
    }

    /// <summary>
    /// do objects recycle
    /// </summary>
    protected virtual void OnEnqueued()
    {
        // The collider is listed as a child but is not recycled here. Only coins, stars and tiles
        // go back to the pool.
        for (int i = 0; i < mCoins.Count; i++)
        {
            GameMgr.Inst.ObjectPool.Recycle(mCoins[i]);
        }

        for (int i = 0; i < mStars.Count; i++)
        {
            GameMgr.Inst.ObjectPool.Recycle(mStars[i]);
        }

        for (int i = 0; i < mTiles.Count; i++)
        {
            GameMgr.Inst.ObjectPool.Recycle(mTiles[i]);
        }

        mCoins.Clear();
        mStars.Clear();
        mTiles.Clear();
        // Manager and data are dropped so a pooled path keeps no reference to its previous level.
        mManager = null;
        mPathData = null;
    }

    /// <summary>
    /// do objects init
    /// </summary>
    protected virtual void OnDequeued() { }

    public void Dequeued() { OnDequeued(); }
    public void Enqueued() { OnEnqueued(); }
    public void SetColliderOnChildren(bool pEnabled) { OnSetColliderOnChildren(pEnabled); }
    protected virtual void OnSetColliderOnChildren(bool pEnabled) {  }

    /// <summary>
    /// ball enter this path usually has some callback execution
    /// </summary>
    public void Enter()
    {
        OnEnter();
    }

    protected virtual void OnEnter()
    {
    }
    #endregion

    #region private method

    private void SetZ(Transform pTrans)
    {
        float z = pTrans.position.z;
        // The tile's z replaces the stored value only when Utility<object>.IsFurther accepts it as
        // further.
        if (Utility<object>.IsFurther(z, mFurthestZ)) mFurthestZ = z;
    }
    #endregion
}
