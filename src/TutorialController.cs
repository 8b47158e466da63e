/*
 * Runs the tutorial as a series of stops along the hero's run. Every 0.04 s a coroutine checks the
 * distance moved since Awake. Once that reaches the current m_PauseDistances entry, the hero
 * pauses and the click prompt shows. Continue resumes the hero and restarts polling for the next
 * entry. After the last entry, TryStop hides the UI, ends the tutorial round and returns to the
 * home screen.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour 
{
	private const float LOOP_INTERVAL = 0.04f;
	
	public TutorialUI m_TutorialUI;
	public StartUI m_HomeUI;
	public SwitchUI m_SwitchUI;
	public BallHero m_Hero;
	public float[] m_PauseDistances;
	
	private float mDistance;
	private Transform mHeroTrans;
	private float mHeroPosZ;
	private IEnumerator mLoopCoroutine;
	private int mCurrentStepIndex = -1;
	private bool mPaused = true;
	public bool Started;
	
	public void StartTutorial()
	{
		enabled = true;
		m_TutorialUI.Show ();
		Started = true;
		mPaused = false;
		mCurrentStepIndex = 0;
		mDistance = m_PauseDistances [mCurrentStepIndex];
		StartCoroutine (mLoopCoroutine = Loop ());
	}
	
	public void Continue()
	{
		if (mPaused) {
			GameMgr.Inst.m_Hero.Resume ();
			GameMgr.Inst.m_HeroController.TurnBall ();
			mPaused = false;
			StartCoroutine (mLoopCoroutine = Loop ());
		}
	}
	
	private void Stop()
	{
		if (mLoopCoroutine != null) {
			StopCoroutine (mLoopCoroutine);
		}
		Started = false;
		mPaused = true;
		GameMgr.Inst.EndTutorialRound ();
		m_SwitchUI.Show (m_HomeUI);
	}
	
	void Awake()
	{
		mHeroTrans = m_Hero.transform;
		mHeroPosZ = mHeroTrans.position.z;
	}
	
	private void Pause()
	{
		mCurrentStepIndex++;
		mPaused = true;
		if (mCurrentStepIndex == m_PauseDistances.Length) {
			TryStop ();
		} else {
			mDistance = m_PauseDistances [mCurrentStepIndex];
			GameMgr.Inst.m_Hero.Pause ();
			m_TutorialUI.ShowClickUI ();
		}
	}
	
	public void TryStop()
	{
		m_TutorialUI.Hide ();
		Stop ();
	}
	
	private IEnumerator Loop() {
		while (true) {
			// Distance is measured from the Awake position, so entries are running totals rather
			// than gaps. It is start z minus current z: a start of 0 and a current z of -12 give
			// 12.
			distanceMoved = mHeroPosZ - mHeroTrans.position.z;
			if (distanceMoved >= mDistance) {
				Pause ();
				break;
			}
			yield return new WaitForSeconds(LOOP_INTERVAL);
		}
	}
	
	float distanceMoved;
}
