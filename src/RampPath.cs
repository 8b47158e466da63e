/*
 * A ramp road segment that adds walls and a bonus state to a Path. Switching IsBonus on hides the
 * bonus-coin renderer and plays the speed-up sound. Returning the ramp to the pool re-enables each
 * wall before recycling it, shows the coin again and resets the bonus flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RampPath : Path, IReturnable, IPathWithWalls, IRampPath {

    public Transform m_BonusCoinTrans;
    public Renderer m_BonusCoinRenderer;

    #region field
    protected bool mIsBonus;
    protected List<Obstacle> mWalls = new List<Obstacle>();

    #endregion
    #region method
    /// <summary>
    /// children walls on the path
    /// 同行的障碍物
    /// </summary>
    public List<Obstacle> Walls
    {
        get { return mWalls; }
    }

    public bool IsBonus
    {
        get
        {
            return mIsBonus;
        }
        set
        {
            // OnSetIsBonus runs only on a real change. Setting it false does nothing visible,
            // since the coin is shown again in OnEnqueued.
            if (mIsBonus != value)
            {
                mIsBonus = value;
                OnSetIsBonus();
            }
        }
    }

    public bool AnimationEnabled
    {
        get;
        set;
    }

    public Transform BonusCoinTrans
    {
        get
        {
            return m_BonusCoinTrans;
        }
        set
        {
            m_BonusCoinTrans = value;
        }
    }

    public void AddWall(Obstacle pWall)
    {
        mWalls.Add(pWall);
    }

    public void PlayWallAnimation()
    {
        // Every wall with animation enabled starts its slide in the same frame.
        foreach (Obstacle wall in mWalls)
        {
            if (wall.AnimationEnabled) wall.PlayAnimation();
        }
    }
    

    /// <summary>
    /// everything children on road including tiles, walls, coins, item box, Bird...
    /// 路上所有的元素都算
    /// </summary>
    protected override IReturnable[] OnGetAllChildren()
    {
        IReturnable[] tileChildren = base.OnGetAllChildren();
        int length = tileChildren == null ? 0 : tileChildren.Length;
        int wallLength = mWalls.Count;
        int count = length + wallLength;
        if (count <= 0) return null;
        List<IReturnable> children = new List<IReturnable>(count);
        // Walls are appended after the base coins, stars, tiles and collider. Null is returned
        // only when both parts are empty.
        if (length > 0) children.AddRange(tileChildren);
        if (mWalls.Count > 0)
        {
            foreach (IReturnable c in mWalls) children.Add(c);
        }
        return children.ToArray();
    }

    protected override void OnEnqueued()
    {
        base.OnEnqueued();
        foreach (Obstacle o in mWalls)
        {
            // Walls disabled while on this ramp are switched back on before recycling, so a pooled
            // wall comes out visible and collidable.
            o.EnableObj();
            GameMgr.Inst.ObjectPool.Recycle(o);
        }

        mWalls.Clear();
        // The coin is shown before IsBonus is cleared. Clearing the flag alone would not re-enable
        // it.
        m_BonusCoinRenderer.enabled = true;
        IsBonus = false;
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

    #region private method
    private void SetObjectsEnabled(IEnumerable<IObjCanBeDisabled> pList, bool pEnabled) {
        foreach (IObjCanBeDisabled o in pList)
        {
            if (pEnabled) o.EnableObj();
            else o.DisableObj();
        }
    }

    protected virtual void OnSetIsBonus()
    {
        if (IsBonus)
        {
            m_BonusCoinRenderer.enabled = false;
            AudioMgr.Inst.PlaySpeedupAudio();
        }
    }

    protected override void OnEnter()
    {
        base.OnEnter();
    }
    #endregion
}
