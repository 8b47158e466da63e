/*
 * Drives a pooled bird that sits at one horizontal edge and flies across with iTween. Setting
 * IsOnLeftScreen moves the bird to its start x and turns it to face its flight direction, so it
 * must be set before either Play method. Each Play method builds a two-point path from the current
 * position and enables the Animator, which OnTweenComplete switches off again. Returning the bird
 * to the pool also switches the Animator off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 鸟类
/// </summary>
public class Bird : ReturnableObject
{
	private const float ROTATION_LEFT = 270f;                   // 左边朝向（90，270，90）
	private const float ROTATION_RIGHT = 90f;                   // 右边朝向（90，90，90）
	
	public float m_Speed = 1.0f;
	public float m_FlyDistanceX = 40f;                          // 水平飞行距离
	public float m_FlyDistanceY = 40f;                          // 垂直飞行距离
	public float m_MinX = -80.0f;                               // 最小x坐标
	public float m_MaxX = 20.0f;                                // 最大x坐标
	
	/// <summary>
	/// Height captured once in Awake; later SetY calls do not change it, so escape flights always
	/// climb relative to the spawn height.
	/// </summary>
	private float mBaseY;
	private Animator mAnimator;
	private bool mIsOnLeftScreen = true;
	
	/// <summary>
	/// 鸟类是否在屏幕左边
	/// </summary>
	public bool IsOnLeftScreen
	{
		get
		{
			return mIsOnLeftScreen;
		}
		
		set
		{
			mIsOnLeftScreen = value;
			// Placing and turning the bird happens on every assignment, even when the value is
			// unchanged.
			SetSide();
		}
	}

	/// <summary>
	/// 位置
	/// </summary>
	public Vector3 Position
	{
		get
		{
			return this.transform.position;
		}
		
		set
		{
			this.transform.position = value;
		}
	}
	
	/// <summary>
	/// 重设y坐标
	/// </summary>
	public void SetY(float pY)
	{
		Vector3 __V = this.Position;
		__V.y = pY;
		this.Position = __V;
	}
	
	/// <summary>
	/// 重设z坐标
	/// </summary>
	public void SetZ(float pZ)
	{
		Vector3 __V = this.Position;
		__V.z = pZ;
		this.Position = __V;
	}
	
	/// <summary>
	/// 播放飞行动画
	/// </summary>
	public void PlayFlyAnimation()
	{
		Hashtable __HT = new Hashtable();
		Vector3 __Begin = Position;
		Vector3 __End = __Begin;
		// With the defaults, a bird on the left starts at m_MaxX = 20 and ends at 20 - 40 = -20; a
		// bird on the right starts at -80 and ends at -40.
		__End.x += IsOnLeftScreen ? -m_FlyDistanceX : m_FlyDistanceX;
		Vector3[] __Path = new Vector3[] { __Begin, __End };
		__HT.Add("path", __Path);
		__HT.Add("speed", m_Speed);
		// iTween calls OnTweenComplete on oncompletetarget by name, which is why the private
		// handler still gets called.
		__HT.Add("oncomplete", "OnTweenComplete");
		__HT.Add("oncompletetarget", gameObject);
		iTween.MoveTo(gameObject, __HT);
		
		mAnimator.enabled = true;
		AudioMgr.Inst.PlaySkyBirdAudio();
	}
	
	/// <summary>
	/// 播放逃离动画
	/// </summary>
	public void PlayEscapeAnimation()
	{
		Hashtable __HT = new Hashtable();
		Vector3 __Begin = Position;
		Vector3 __End = __Begin;
		__End.x += IsOnLeftScreen ? -m_FlyDistanceX : m_FlyDistanceX;
		// The end height is absolute (base + 40), not current y + 40, so a bird already raised
		// climbs less.
		__End.y = mBaseY + m_FlyDistanceY;
		Vector3[] __Path = new Vector3[] { __Begin, __End };
		__HT.Add("path", __Path);
		__HT.Add("speed", m_Speed);
		__HT.Add("oncomplete", "OnTweenComplete");
		__HT.Add("oncompletetarget", gameObject);
		iTween.MoveTo(gameObject, __HT);
		
		mAnimator.enabled = true;
		AudioMgr.Inst.PlayTreeBirdAudio();
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		mBaseY = this.transform.position.y;
		mAnimator = this.GetComponent<Animator>();
	}
	
	private void OnTweenComplete()
	{
		// The Animator runs only while a tween is in flight.
		mAnimator.enabled = false;
	}
	
	/// <summary>
	/// 设置鸟的朝向
	/// </summary>
	private void SetSide()
	{
		/************设置坐标************/
		float __X = IsOnLeftScreen ? m_MaxX : m_MinX;
		Vector3 __Pos = Position;
		__Pos.x = __X;
		Position = __Pos;
		
		/************设置朝向************/
		float __TargetY = IsOnLeftScreen ? ROTATION_LEFT : ROTATION_RIGHT;
		Vector3 __Euler = this.transform.rotation.eulerAngles;
		__Euler.y = __TargetY;
		// Only the y angle changes; the x and z angles are read back from the current rotation and
		// kept.
		this.transform.localRotation = Quaternion.Euler(__Euler);
	}
	
	protected override void OnEnqueued()
	{
		base.OnEnqueued();
		
		mAnimator.enabled = false;
	}
}
