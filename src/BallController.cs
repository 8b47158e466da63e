using UnityEngine;

using TallaFen.Tools;
using TallaFen.Tools.Shop;

public class BallController : MonoBehaviour
{
	public BallHero m_Target;

	private Vector3 mDefaultPos;
	private Vector3 mDefaultRotation;

	private bool mStarted;
	
	private bool mInputEnabled = true;
	
	private bool Started
	{
		set
		{
			mStarted = value;
		}
	}
	
	void Awake()
	{
		mDefaultPos = m_Target.transform.position;
		mDefaultRotation = m_Target.transform.localRotation.eulerAngles;
	}

	void LateUpdate()
	{
		if (mStarted && CheckInput())
		{
				TurnBall();
		}
	}

	/// <summary>
	/// The guard keeps the hero from being started twice while already running. After Stop or
	/// Pause, a later call starts it again.
	/// </summary>
	public void Begin(bool levelStart)
	{
		if(!mStarted){// prevents this running more than once
		Started = true;
		m_Target.Begin(levelStart);
		m_Target.SetTailEnabled(true);
		}
	}

	public void Pause()
	{
		Started = false;
	}

	public void Resume()
	{
		Started = true;
	}
	
	public void Stop()
	{
		mStarted = false;
	}
	
	/// <summary>
	/// Puts the hero back at its own pose captured in Awake. This does not clear mStarted, so call Stop
	/// first.
	/// </summary>
	public void ResetHero()
	{
		m_Target.Stop();
		m_Target.EndFreeFall();
		m_Target.transform.position = mDefaultPos;
		m_Target.transform.localRotation = Quaternion.Euler(mDefaultRotation);
	}
	
	public void SetInputEnabled(bool pEnabled)
	{
		mInputEnabled = pEnabled;
	}

	public void TurnBall()
	{
		if (mStarted)
			m_Target.TurnBall();
	}

	/// <summary>
	/// Only the left mouse button or the primary touch is read, and only on the frame it goes down.
	/// </summary>
	private bool CheckInput()
	{
		return mInputEnabled 
				&& (
					Input.GetMouseButtonDown(0) 
				);
	}
}
