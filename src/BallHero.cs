/*
 * Drives the player ball: while started, each frame moves it by a manual speed vector and spins
 * its child mesh. The step is scaled by a factor that grows with elapsed play time, and the
 * distance travelled is reported every twentieth frame. Trigger and collision hits are sorted by
 * tag and passed to GameMgr.Inst or to this class's events. An obstacle or edge hit zeroes the
 * manual speed and hands motion to the rigidbody as a free fall. Begin must run before Update
 * moves anything, TurnBall mirrors the sideways direction, and Stop makes the rigidbody kinematic
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TallaFen.Tools.Shop;

public class BallHero : MonoBehaviour {

    #region field

    public FollowCollider m_GroundCollider;
    /// <summary>
    /// Free-fall velocity parts used by BeginFreeFall: z becomes VELOCITY_SLOWDOWN_VERTICAL and x
    /// becomes plus or minus VELOCITY_SLOWDOWN_HORIZONTAL, keeping the current sideways direction.
    /// </summary>
    private const 
        float VELOCITY_SLOWDOWN_VERTICAL    =  -40f,
        VELOCITY_SLOWDOWN_HORIZONTAL       =  10,
        EXPOSION_DISTANCE                   = -6,
        DECENMENT_VELOCITY_TRANSLATE_FACTOR = -0.6f,
        DECENMENT_VELOCITY_ROTATION_FACTOR  = 0.7f,
        DELAY_STOP_ROLLING                  = 7f;
    public ParticleSystem m_Tail;
    public SpriteRenderer m_ShadowRenderer;
    public Transform m_Child;
    public Renderer m_Renderer;
    public Rigidbody m_Rigidbody;
    public MeshFilter m_MeshFilter;
    public BonusCoinEffect m_CollideEffect;
    [HideInInspector]
    public bool m_Started;
    public float m_MaxAngularVelocity = 40f;
    /// <summary>
    /// Inspector base speed. Begin copies it into the manual speed, and the IsForwardLeft setter
    /// falls back to its x when the current x is zero.
    /// </summary>
    public Vector3 m_Speed = new Vector3(15f, 0f, -80f);
    public Vector3 m_RotateSpeed = new Vector3(-1200f, 0f, -600f);
    public float m_SpeedFactor = 0.06f;

    private const int GET_DISTANCE_INTERVAL_FRAME = 20;
    /// <summary>
    /// Phase limits and scale factors for the delta-time ramp in Update, measured in seconds of
    /// started play.
    /// </summary>
    private const float 
                TIME_SCALE_START        = 0.5f,
                DURATION_STEP1            = 2.5f,
                DURATION_STEP2            = 80f,
                TIME_FACTOR_START       = 0.2f,
                TIME_SCALE_TUTORIAL     = 0.8f;

    private bool mForwardLeft = true,
            mRigidbodyEnabled,
            mObstacleCollied,
            mWinCollide;
    /// <summary>
    /// Last collider handled by either contact callback. A collider equal to it is ignored, so a
    /// repeated contact with the same object fires only once until another collider is met or Stop
    /// clears it.
    /// </summary>
    private Collider mLastCollidedObject;
    private Transform mTrans;
    /// <summary>
    /// Written only through the Speed and RotateSpeed setters, so the per-axis float caches below
    /// always match them.
    /// </summary>
    private Vector3
        mSpeed = new Vector3(15f, 0f, -80f),
        mRotateSpeed = new Vector3(-1200f, 0f, -600f);
    private int mForwardSpeed;
    /// <summary>
    /// Per-axis copies of mSpeed and mRotateSpeed, read by Update each frame. mDefaultZPos is the
    /// start z that distances are measured from.
    /// </summary>
    private float mSpeedX, mSpeedY, mSpeedZ, mRotateSpeedX, mRotateSpeedY, mRotateSpeedZ,
                  mShadowAlpha,mTimeElapsed, mDefaultZPos;
    private bool mWillSpeedUp = true;
    private IEnumerator mStopRollingCoroutine;

    private float mDeltaTime;
    private float mDistance;
    private int mFrameCount;
    private bool mCrossBorder;
    #endregion


    public event System.Action<Coin> coinCollided;
    public event System.Action<Star> starCollided;
    public event System.Action<BrickRoad> brickRoadCollided;
    public event System.Action obstacleCollided;
    public event System.Action ballCrossBorder;
    public event System.Action<BallHero> ballTurning;
    public event System.Action<Tile> tileCollided;
    public event System.Action<IPath> pathCollided;
    public event System.Action<IRampPath> bonusCollided;
    public event System.Action<float> translated;

    #region method
    private Vector3 Speed
    {
        // Stores the vector and splits it into mSpeedX, mSpeedY and mSpeedZ, which are the values
        // Update actually moves by.
        set
        {
            mSpeed = value; mSpeedX = mSpeed.x; mSpeedY = mSpeed.y; mSpeedZ = mSpeed.z;
        }
    }

    private Vector3 RotateSpeed
    {
        set
        {
            mRotateSpeed = value; mRotateSpeedX = mRotateSpeed.x; mRotateSpeedY = mRotateSpeed.y; mRotateSpeedZ = mRotateSpeed.z;
        }
    }

    /// <summary>
    /// Is ball running in left or not
    /// 小球是否正在向左奔跑
    /// </summary>
    public bool IsForwardLeft
    {
        get { return mForwardLeft; }
        // Mirrors sideways motion by negating speed x and rotation z. For example, (15, 0, -80)
        // becomes (-15, 0, -80). If a component is zero, as after free fall zeroed Speed, the
        // inspector value is used unnegated instead.
        private set
        {
            mForwardLeft = value;
            var speed = mSpeed; var rspeed = mRotateSpeed;
            speed.x = -speed.x; rspeed.z = -rspeed.z;
            if(speed.x == 0) speed.x = m_Speed.x;
            if(rspeed.z == 0) rspeed.z = m_RotateSpeed.z;
            Speed = speed; RotateSpeed = rspeed;
        }
    }

    public bool WillSpeedUp { set { mWillSpeedUp = value; } }

    /// <summary>
    /// Puts the shop item's shared material, and its shared mesh if it has one, on the ball. If the
    /// item has no Renderer, nothing changes. If it has no MeshFilter, only the material changes.
    /// </summary>
    public void UpdateSkin(IShopItem pItem)
    {
        Transform skin = pItem.Trans;
        Renderer playerRenderer = skin.GetComponent<Renderer>();
        if (playerRenderer == null) return;

        // Reading .material gives this renderer its own material copy. That copy is destroyed once
        // the shared skin material replaces it.
        Material material = m_Renderer.material;
        Material skinMaterial = playerRenderer.sharedMaterial;
        m_Renderer.sharedMaterial = skinMaterial;
        Destroy(material);
        m_CollideEffect.UpdateMaterial(skinMaterial);

        MeshFilter playerMeshFilter = skin.GetComponent<MeshFilter>(); if (playerMeshFilter == null) return;
        // Reading .mesh likewise yields a per-filter copy, which is destroyed after the shared
        // mesh is assigned.
        Mesh skinMesh = m_MeshFilter.mesh;
        m_MeshFilter.sharedMesh = playerMeshFilter.sharedMesh;
        Destroy(skinMesh);

    }

    /// <summary>
    /// player start game now
    /// </summary>
    public void Begin(bool levelStart)
    {
        m_Started = true;
        m_Rigidbody.isKinematic = false;
        mObstacleCollied = false;
        mWinCollide = false;
        mCrossBorder = false;
        // At a level start, forward z speed comes from the CSV hero speed and is negated, so the
        // ball runs toward decreasing z. Otherwise the inspector z is kept.
        mForwardSpeed = CSVFileHelper.m_HeroSpeed;
        Vector3 speed;
        if (levelStart)
        {
            speed = m_Speed;
            speed.z = -mForwardSpeed;
        }
        else
        {
            speed = m_Speed;
        }
        Speed = speed;
        speed = m_RotateSpeed;
        RotateSpeed = speed;
        // Restarts the delta-time ramp in Update and the distance-report frame count.
        mTimeElapsed = 0;
        mFrameCount = 0;
    }

    /// <summary>
    /// player turning ball now
    /// </summary>
    public void TurnBall() 
    {
        // The setter mirrors the speed before GameMgr is told about the turn.
        IsForwardLeft = !mForwardLeft;
        OnBallTurning(this);
    }

    /// <summary>
    /// player pause now
    /// </summary>
    public void Pause() 
    {
        m_Started = false;
    }

    /// <summary>
    /// player resume now
    /// </summary>
    public void Resume() 
    {
        m_Started = true;
    }

    /// <summary>
    /// ball stops
    /// </summary>
    public void Stop() 
    {
        // Cancels a pending stop-rolling coroutine if one is stored. Making the rigidbody
        // kinematic halts any free-fall velocity.
        if (mStopRollingCoroutine != null) { StopCoroutine(mStopRollingCoroutine); mStopRollingCoroutine = null; }
        mLastCollidedObject = null;
        m_Started = false;
        m_Rigidbody.isKinematic = true;
    }

    /// <summary>
    /// ball performs free fall
    /// </summary>
    public void BeginFreeFall() 
    {
        // Keeps only the sign of the current x. A positive x gives 10 and anything else gives -10,
        // with y at -20 and z at -40.
        Vector3 velocity = mSpeed;
        velocity.z = VELOCITY_SLOWDOWN_VERTICAL;
        velocity.y = -20;
        velocity.x = velocity.x > 0 ? VELOCITY_SLOWDOWN_HORIZONTAL : -VELOCITY_SLOWDOWN_HORIZONTAL;

		// Zeroing the manual speed stops Update's translation, so the rigidbody velocity set next
		// is the only motion left.
		Speed = Vector3.zero;

        m_Rigidbody.velocity = velocity;
        SetShadowEnabled(false);
    }

    public void EndFreeFall()
    {
        SetShadowEnabled(true);
        SetVisible(true);
    }

    public void SetTailEnabled(bool pEnabled)
    {
        if (m_Tail != null)
        {
            if (pEnabled) m_Tail.Play(); else m_Tail.Stop();
        }
    }

    public void SetForwardLeft(bool pIsForwardLeft)
    {
        // Positive x runs left, as mSpeed and mForwardLeft start; the speed is mirrored only when
        // the ball runs the other way.
        if (pIsForwardLeft == (mSpeed.x > 0)) mForwardLeft = pIsForwardLeft; else IsForwardLeft = pIsForwardLeft;
    }

    /// <summary>
    /// Replaces only the z part of the manual speed, leaving sideways speed and direction
    /// unchanged.
    /// </summary>
    public void SetVerticalVelocity(float pVerticalVelocity)
    {
        var speed = mSpeed;
        speed.z = pVerticalVelocity;
        Speed = speed;
    }
    #endregion


    #region Actions in frame circle
    private void Awake()
    {
        // Records the start z for distance reports and the shadow's original alpha so that
        // SetShadowEnabled can restore it later.
        mTrans = GetComponent<Transform>(); mDefaultZPos = mTrans.position.z;
        mShadowAlpha = m_ShadowRenderer.color.a;
    }

    void Start() 
    {
        // Replaces any inspector-assigned rigidbody with this object's own, then caps its spin at
        // m_MaxAngularVelocity.
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = m_MaxAngularVelocity;
    }

    /// <summary>
    /// rotate ball child and translate it
    /// </summary>
    void Update()
    {
        mDeltaTime = Time.deltaTime;
        if (m_Started)
        {
            // Elapsed time grows only while started, so Pause also freezes the speed ramp.
            mTimeElapsed += mDeltaTime;
            if (mWillSpeedUp)
            {
                if (mTimeElapsed < DURATION_STEP1)
                {
                    // During the first 2.5 seconds the factor rises linearly: 0.5 + t × 0.2. At t
                    // = 1 the factor is 0.7, and it reaches 1.0 as t approaches 2.5.
                    mDeltaTime *= TIME_SCALE_START + mTimeElapsed * TIME_FACTOR_START;
                }
                else if (mTimeElapsed < DURATION_STEP2)
                {
                    // From 2.5 to 80 seconds the factor is t × m_SpeedFactor + 1. With the default
                    // 0.06, t = 10 gives 1.6.
                    mDeltaTime = (mTimeElapsed * m_SpeedFactor + 1) * mDeltaTime;
                }
                else
                {
                    // After 80 seconds the factor stays fixed. With the default 0.06 it is 80 ×
                    // 0.06 + 1 = 5.8.
                    mDeltaTime = (DURATION_STEP2 * m_SpeedFactor + 1) * mDeltaTime;
                }
            }
            else
            {
                // When WillSpeedUp is set false, time runs at a constant 0.8 with no ramp.
                mDeltaTime *= TIME_SCALE_TUTORIAL;
            }
            m_Child.Rotate(mRotateSpeedX * mDeltaTime, mRotateSpeedY * mDeltaTime, mRotateSpeedZ * mDeltaTime, Space.World);
            // Both rotation and translation use the scaled delta in world space. The ramp
            // therefore speeds up spin and travel together without changing the speed vectors.
            mTrans.Translate(mSpeedX * mDeltaTime, mSpeedY * mDeltaTime, mSpeedZ * mDeltaTime, Space.World);

			mFrameCount++;
			if(mFrameCount >= GET_DISTANCE_INTERVAL_FRAME)
			{
				mFrameCount = 0;
				// Measured as the current z minus the start z. Because forward speed is negative,
				// this value grows more negative as the ball advances.
				mDistance = mTrans.position.z - mDefaultZPos;
				OnTranlated(mDistance);
			}
            // The camera is stepped manually after the ball moves, so it follows this frame's
            // position.
            GameMgr.Inst.m_CameraController.ManualUpdate();
        }
    }

	void OnTranlated(float pDistance)
	{
		if(translated != null) translated(pDistance);
	}

    private void OnCollisionEnter(Collision collision)
    {
        Collider collider = collision.collider;
        // Only colliders tagged Obstacle cause a reaction here. Any other collider is still
        // remembered as the last one handled.
        if (collider == mLastCollidedObject) return;
        if (collider.CompareTag("Obstacle"))
        {
            OnObstacleCollided();
        }
        mLastCollidedObject = collider;
    }

    void OnTriggerEnter(Collider collider) 
    {
        Collider tempCollider = collider;
        // Dispatch is by tag, first match only. Brick, Tile, Path and RampPath colliders read
        // their component from the parent object, so they must sit on a child of it.
        if (tempCollider == mLastCollidedObject) return;

        if (tempCollider.CompareTag("Doll"))
        {
            OnCoinCollided(tempCollider.GetComponent<Coin>());
        }
        else if (tempCollider.CompareTag("Star"))
        {
            OnStarCollided(tempCollider.GetComponent<Star>());
        }
        else if (tempCollider.CompareTag("Obstacle"))
        {
            OnObstacleCollided();
        }
        else if(tempCollider.CompareTag("Win"))
        {
            OnWinCollided();
        }
        else if (tempCollider.CompareTag("Edge"))
        {
            OnBallCrossBorder();
        }
		else if (tempCollider.CompareTag("Brick"))
		{
            GameObject brickRoad = tempCollider.transform.parent.gameObject;
            OnBrickRoadCollider(brickRoad.GetComponent<BrickRoad>());
		}
        else if(tempCollider.CompareTag("Tile"))
        {
            GameObject tileObject = tempCollider.transform.parent.gameObject;
            Tile tile = tileObject.GetComponent<Tile>();
            OnTileCollided(tile);
        }
        else if (tempCollider.CompareTag("Path"))
        {
            GameObject parentObject = tempCollider.transform.parent.gameObject;
            IPath path = parentObject.GetComponent<IPath>();
            OnPathCollided(path);
        }
		else if (tempCollider.CompareTag("RampPath"))
		{
			GameObject parentObject = tempCollider.transform.parent.gameObject;
			IRampPath path = parentObject.GetComponent<IRampPath>();
			OnBonusCollided(path);
		}
        
        // Recorded for every tag, including unmatched ones, which blocks an immediate repeat from
        // the same collider.
        mLastCollidedObject = tempCollider;
    }
    #endregion
    #region  CollideActions

    protected virtual void OnCoinCollided(Coin pObject)
    {
        GameMgr.Inst.hero_coinCollided(pObject);
    }

    protected virtual void OnStarCollided(Star pObject)
    {
        GameMgr.Inst.hero_starCollided(pObject);
    }

    protected virtual void OnWinCollided()
    {
        mWinCollide = true;
        Vector3 position = transform.position;
        GameMgr.Inst.hero_winCollied();
    }

    protected virtual void OnObstacleCollided()
    {
        // The ball is hidden and the hit effect is shown at its position. Free fall then starts
        // before GameMgr is notified.
        mObstacleCollied = true;
        SetVisible(false);
        Vector3 position = transform.position;
        m_CollideEffect.ShowCollidingEffect(position);
        BeginFreeFall();
        GameMgr.Inst.hero_obstacleCollied();
    }
    protected virtual void OnBrickRoadCollider(BrickRoad pBrickRoad)
    {
        if (brickRoadCollided != null) brickRoadCollided(pBrickRoad);
    }
    protected virtual void OnBallCrossBorder()
    {
        // Free fall starts at most once per run, and not at all if an obstacle hit already started
        // it. GameMgr is notified on every edge contact.
        if (!mObstacleCollied && !mCrossBorder)
        {
            BeginFreeFall();
            mCrossBorder = true;
        }
        GameMgr.Inst.hero_crossBorder();
    }
    protected virtual void OnBallTurning(BallHero pObject)
    {
        GameMgr.Inst.hero_ballTurning(pObject);
    }

    protected virtual void OnTileCollided(Tile pTile)
    {
        if (tileCollided != null) tileCollided(pTile);
    }

    protected virtual void OnPathCollided(IPath pPath)
    {
    }

    protected virtual void OnBonusCollided(IRampPath pPath)
    {
        if (bonusCollided != null) bonusCollided(pPath);
    }
    #endregion

    #region private method
    internal void SetPhysicsEnabled(bool pEnabled)
    {
        bool isEnabled = pEnabled;
        if (mRigidbodyEnabled != isEnabled)
        {
            mRigidbodyEnabled = isEnabled;
        }
    }

    private IEnumerator StopRolling()
    {
        yield return new WaitForSeconds(DELAY_STOP_ROLLING);
        RotateSpeed = Vector3.zero;
        Speed = Vector3.zero;
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.isKinematic = true;
    }

    private void Fall()
    {
        Vector3 currentVelocity = m_Rigidbody.velocity;
        currentVelocity.z = 0;
        m_Rigidbody.velocity = currentVelocity;
    }

    private void SetVisible(bool pVisible)
    {
        m_Renderer.enabled = pVisible;
    }

    private void SetShadowEnabled(bool pEnabled)
    {
        // Hides the shadow by zeroing its alpha, and restores the alpha recorded in Awake when
        // shown.
        float a = pEnabled ? mShadowAlpha : 0.0f;
        Color color = m_ShadowRenderer.color; color.a = a;
        m_ShadowRenderer.color = color;
    }

    private void SpeedUp()
    {
        float factor = mTimeElapsed * m_SpeedFactor + 1;
        float speedvalueX = mSpeedX, rotateSpeedZ = mRotateSpeedZ;
        Vector3 speed = m_Speed * factor, rotateSpeed = m_RotateSpeed * factor;
        if ((speedvalueX > 0 && m_Speed.x < 0) || (speedvalueX < 0 && m_Speed.x > 0)) speed.x = -speed.x;
        if ((rotateSpeedZ > 0 && m_RotateSpeed.x < 0) || (rotateSpeedZ < 0 && m_RotateSpeed.x > 0)) rotateSpeed.z = -rotateSpeed.z;
        if (speedvalueX == 0) speed.x = 0;
        if (rotateSpeedZ == 0) rotateSpeed.z = 0;
        Speed = speed;
        RotateSpeed = rotateSpeed;
    }
    #endregion
}
