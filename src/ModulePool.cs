/*
 * Hands out and takes back every pooled road piece, obstacle, pickup and effect. Init makes one
 * PoolPackage per template, each starting with four clones, and must run before any GetNew call or
 * property, with SceneMgr.Inst already present. The GetNew methods pass straight to a package,
 * which reuses an idle clone or instantiates one more. Recycle does not know an object's kind: it
 * asks each package in creation order to take the object back until one says it made it. The tile
 * and wall packages also re-skin clones made after Init through their cloned event.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Hands out the road pieces: one template and one package for each kind.
/// </summary>
public class ModulePool : MonoBehaviour
{
    /// <summary>
    /// Clones each package makes at Init; packages grow past this on demand and never shrink.
    /// </summary>
    private const int INIT_COUNT = 4;

    /// <summary>
    /// The scene's own first tile; it is not pooled.
    /// </summary>
    public Tile m_StartTile;
    public Tile m_TileTemplate;
    public Tile m_NarrowTileTemplate;
    public Tile m_EndTileTemplate;
    public NormalPath m_NormalPathTemplate;
    public NarrowPath m_NarrowPathTemplate;
    public RampPath m_RampPathTemplate;
    public DoubleNarrowPath m_DoubleNarrowPathTemplate;
    public BrokenNarrowPath m_BrokenNarrowPathTemplate;
    public EndPath m_EndPathTemplate;
    public Obstacle m_LeftAlternateWallTemplate;
    public Obstacle m_RightAlternateWallTemplate;
    public Obstacle m_ParallelWallTemplate;
    public Coin m_CoinTemplate;
    public Star m_StarTemplate;
    public Bird m_BirdTemplate;
    public EdgeCollider m_EdgeColliderTemplate;
    public CoinEffect m_CoinEffectTemplate;
    public StarEffect m_StarEffectTemplate;
    public GetCoinEffect m_GetCoinEffectTemplate;

    /// <summary>
    /// Null until Init; any GetNew call or property used earlier throws.
    /// </summary>
    private PoolPackage<Tile> mTiles, mNarrowTiles, mEndTiles;
    private PoolPackage<NormalPath> mNormalPaths;
    private PoolPackage<NarrowPath> mNarrowPaths;
    private PoolPackage<RampPath> mRampPaths;
    private PoolPackage<DoubleNarrowPath> mDoubleNarrowPaths;
    private PoolPackage<BrokenNarrowPath> mBrokenNarrowPaths;
    private PoolPackage<EndPath> mEndPaths;
    private PoolPackage<Obstacle> mLeftWalls, mRightWalls, mParallelWalls;
    private PoolPackage<Coin> mCoins;
    private PoolPackage<Star> mStars;
    private PoolPackage<Bird> mBirds;
    private PoolPackage<EdgeCollider> mColliders;
    private PoolPackage<CoinEffect> mCoinEffects;
    private PoolPackage<StarEffect> mStarEffects;
    private PoolPackage<GetCoinEffect> mGetCoinEffects;
    /// <summary>
    /// One per package: recycles the object and answers true when that package made it.
    /// </summary>
    private readonly List<System.Func<IReturnable, bool>> mRecyclers = new List<System.Func<IReturnable, bool>>();

    public void Init()
    {
        // This order is also the order of mRecyclers, which Recycle tries one by one.
        mCoins = CreatePackage(m_CoinTemplate);
        mStars = CreatePackage(m_StarTemplate);
        mTiles = CreatePackage(m_TileTemplate);
        mNarrowTiles = CreatePackage(m_NarrowTileTemplate);
        mEndTiles = CreatePackage(m_EndTileTemplate);
        mLeftWalls = CreatePackage(m_LeftAlternateWallTemplate);
        mRightWalls = CreatePackage(m_RightAlternateWallTemplate);
        mParallelWalls = CreatePackage(m_ParallelWallTemplate);
        // Clones made during a round take the current theme.
        mTiles.cloned += new System.Action<Tile>(SceneMgr.Inst.SwitchTheme);
        mLeftWalls.cloned += new System.Action<Obstacle>(SceneMgr.Inst.SwitchTheme);
        mRightWalls.cloned += new System.Action<Obstacle>(SceneMgr.Inst.SwitchTheme);
        mParallelWalls.cloned += new System.Action<Obstacle>(SceneMgr.Inst.SwitchTheme);
        // Colliders, birds, paths and effects get no theme handler.
        mColliders = CreatePackage(m_EdgeColliderTemplate);
        mBirds = CreatePackage(m_BirdTemplate);
        mNormalPaths = CreatePackage(m_NormalPathTemplate);
        mNarrowPaths = CreatePackage(m_NarrowPathTemplate);
        mRampPaths = CreatePackage(m_RampPathTemplate);
        mDoubleNarrowPaths = CreatePackage(m_DoubleNarrowPathTemplate);
        mBrokenNarrowPaths = CreatePackage(m_BrokenNarrowPathTemplate);
        mEndPaths = CreatePackage(m_EndPathTemplate);
        mCoinEffects = CreatePackage(m_CoinEffectTemplate);
        mStarEffects = CreatePackage(m_StarEffectTemplate);
        mGetCoinEffects = CreatePackage(m_GetCoinEffectTemplate);
    }

    /// <summary>
    /// Every object of the package, in use or idle, for re-skinning.
    /// </summary>
    public Tile[] NormalTiles { get { return mTiles.GetAllObjects(); } }
    /// <summary>
    /// Each call returns a new array, idle clones included.
    /// </summary>
    public Tile[] NarrowTiles { get { return mNarrowTiles.GetAllObjects(); } }
    public Tile[] EndTiles { get { return mEndTiles.GetAllObjects(); } }
    public Obstacle[] AlternateWalls
    {
        get
        {
            // Left walls come first, then right walls, in one array.
            List<Obstacle> walls = new List<Obstacle>(mLeftWalls.GetAllObjects());
            walls.AddRange(mRightWalls.GetAllObjects());
            return walls.ToArray();
        }
    }
    public Obstacle[] ParallelWalls { get { return mParallelWalls.GetAllObjects(); } }
    /// <summary>
    /// A fresh array of in-use colliders, so recycling from it while looping over it does not
    /// change the loop.
    /// </summary>
    public EdgeCollider[] UsedColliders { get { return mColliders.GetUsedObjects(); } }

    /// <summary>
    /// The returned object is already marked IsInUsing, active and sent through Dequeued.
    /// </summary>
    public NormalPath GetNewNormalPath() { return mNormalPaths.GetNewObject(); }
    public NarrowPath GetNewNarrowPath() { return mNarrowPaths.GetNewObject(); }
    public RampPath GetNewRampPath() { return mRampPaths.GetNewObject(); }
    public DoubleNarrowPath GetNewDoubleNarrowPath() { return mDoubleNarrowPaths.GetNewObject(); }
    public BrokenNarrowPath GetNewBrokenNarrowPath() { return mBrokenNarrowPaths.GetNewObject(); }
    public EndPath GetNewEndPath() { return mEndPaths.GetNewObject(); }
    public Tile GetNewTile() { return mTiles.GetNewObject(); }
    public Tile GetNewNarrowTile() { return mNarrowTiles.GetNewObject(); }
    public Tile GetNewEndTile() { return mEndTiles.GetNewObject(); }
    /// <summary>
    /// Only Side.Left takes the left package; any other Side value takes the right one.
    /// </summary>
    public Obstacle GetNewAlternateWall(Side pSide) { return (pSide == Side.Left ? mLeftWalls : mRightWalls).GetNewObject(); }
    public Obstacle GetNewParallelWall() { return mParallelWalls.GetNewObject(); }
    public Coin GetNewCoin() { return mCoins.GetNewObject(); }
    public Star GetNewStar() { return mStars.GetNewObject(); }
    public Bird GetNewBird() { return mBirds.GetNewObject(); }
    public EdgeCollider GetNewCollider() { return mColliders.GetNewObject(); }
    public CoinEffect GetNewCoinEffect() { return mCoinEffects.GetNewObject(); }
    public StarEffect GetNewStarEffect() { return mStarEffects.GetNewObject(); }
    public GetCoinEffect GetNewGetCoinEffect() { return mGetCoinEffects.GetNewObject(); }

    /// <summary>
    /// Sends the object back to the package that made it; an object no package made is left alone.
    /// </summary>
    public void Recycle(IReturnable pObject)
    {
        // TryRecycle checks both the type and the package's own list, so the three Tile packages
        // each take back only their own tiles and the loop stops at the first that does.
        foreach (System.Func<IReturnable, bool> recycler in mRecyclers)
        {
            if (recycler(pObject)) return;
        }
    }

    /// <summary>
    /// Hides a picked coin or star. It stays in use and listed by its path, so it is not handed
    /// out again until the path goes back to the pool with it.
    /// </summary>
    public static void HideObj(ReturnableObject pObject)
    {
        // Only deactivates it: IsInUsing stays true.
        pObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// T must be a Component so the package can instantiate and toggle its GameObject, and
    /// IReturnable for the in-use flag and the enqueue and dequeue calls.
    /// </summary>
    private PoolPackage<T> CreatePackage<T>(T pTemplate) where T : Component, IReturnable
    {
        PoolPackage<T> package = new PoolPackage<T>();
        package.Create(INIT_COUNT, pTemplate);
        // Bound to this package instance, so Recycle can ask it without knowing T.
        mRecyclers.Add(new System.Func<IReturnable, bool>(package.TryRecycle));
        return package;
    }
}
