using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// For normal road type only: 
/// a normal path is for straight road, with the wall, coins, itemsbox etc.. 
/// normal path don't need very complicated control like curvy road or diverging road,
/// but it need more beutiful and stage effect. therefor, it's type specifed and its own class.
/// 普通直线跑道，带墙壁、硬币、openbox的跑道; 普通跑道不需要复杂的控制，如曲线跑动，特殊跑道等，但需要比较炫丽的舞台效果，故为独立的一个类型类
/// </summary>
public class NormalPath : Path, IReturnable, INormalPath, IPathWithWalls
{
    #region field
    protected Bird mBird;
    protected List<Obstacle> mWalls = new List<Obstacle>(50);
    private bool mAnimationEnabled;

    #endregion
    #region method

    /// <summary>
    /// child bird on the path
    /// 小精灵
    /// </summary>
    public Bird Bird
    {
        get { return mBird; }
        set { mBird = value; }
    }

    /// <summary>
    /// children walls on the path
    /// 同行的障碍物
    /// </summary>
    public List<Obstacle> Walls
    {
        get { return mWalls; }
    }

    /// <summary>
    /// is animation enabled on current path
    /// </summary>
    public bool AnimationEnabled
    {
        get { return mAnimationEnabled; }
        set { mAnimationEnabled = value; }
    }

    public void AddWall(Obstacle pWall)
    {
        mWalls.Add(pWall);
    }

    public void PlayWallAnimation()
    {
        StartCoroutine(DoPlayWallAnimation());
    }

    /// <summary>
    /// Plays each enabled wall's animation in list order, one after another, so the whole row
    /// spreads over about half a second.
    /// </summary>
    IEnumerator DoPlayWallAnimation()
    {
        int wallCount = mWalls.Count;
        int step = wallCount / 3; if (step < 1) step = 1;
        // The total of 0.5 s is split evenly between walls, so 10 walls wait 0.05 s each. With no
        // walls the loop never runs, so the divide by zero is never waited on.
        float interval = 0.5f / wallCount;
        foreach (Obstacle wall in mWalls)
        {
            if (wall.AnimationEnabled) wall.PlayAnimation();
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// everything children on road including tiles, walls, coins, item box, Bird...
    /// 路上所有的元素都算
    /// </summary>
    protected override IReturnable[] OnGetAllChildren()
    {
        // Collects the base children (coins, stars, tiles, collider), then the Bird, then the
        // walls. Returns null instead of an empty array when there is nothing to recycle.
        IReturnable[] tileChildren = base.OnGetAllChildren();
        int length = tileChildren != null ? tileChildren.Length : 0;
        int wallLength = mWalls.Count;
        int childLength = wallLength + (Bird == null ? 0 : 1);
        int count = length + childLength; if (count == 0) return null;
        List<IReturnable> children = new List<IReturnable>(count);
        if (tileChildren != null) children.AddRange(tileChildren);
        
        if (Bird != null) children.Add(Bird);
        if (mWalls.Count > 0) { foreach (Obstacle item in mWalls) children.Add(item); }
        return children.ToArray();
    }

    /// <summary>
    /// The base call recycles coins, stars and tiles first. Walls and the Bird are then handed back
    /// to the pool and dropped, so a reused path starts with none.
    /// </summary>
    protected override void OnEnqueued()
    {
        base.OnEnqueued();
        for (int i = 0; i < mWalls.Count; i++)
        {
            GameMgr.Inst.ObjectPool.Recycle(mWalls[i]);
        }

        mWalls.Clear();

        if (Bird != null)
        {
            GameMgr.Inst.ObjectPool.Recycle(Bird);
        }

        // Cleared even when it was already null, so a recycled path never keeps a Bird reference.
        Bird = null;
    }

    protected override void OnDequeued()
    {
        base.OnDequeued();
    }

    protected override void OnSetColliderOnChildren(bool pEnabled)
    {
        base.OnSetColliderOnChildren(pEnabled);
    }
    #endregion
}
