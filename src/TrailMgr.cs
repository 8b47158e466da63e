/*
 * Singleton set in Awake. SetTrail activates exactly one of the two trail objects, while ShowTrail
 * and HideTrail play or stop only the fireball trail.
 */
using UnityEngine;

public class TrailMgr : MonoBehaviour 
{
	public ParticleSystem m_NormalTrail;
	public ParticleSystem m_FireBallTrail;
	
	private static TrailMgr _inst;
	public static TrailMgr Inst{ 
		get{
			return _inst;
		}
	}

	void Awake()
	{
		_inst = this;
	}

	public void SetTrail(bool pIsFireBall)
	{
		m_NormalTrail.gameObject.SetActive (!pIsFireBall);
		m_FireBallTrail.gameObject.SetActive (pIsFireBall);
	}

	public void ShowTrail()
	{
		m_FireBallTrail.Play ();
	}

	public void HideTrail()
	{
		m_FireBallTrail.Stop ();
	}
}
