/*
 * Keeps this object at its Awake-time offset from a BallHero and yaws it to one of two preset
 * angles based on the hero's facing, refreshing every 0.02 seconds.
 */
using UnityEngine;
using System.Collections;

public class FollowHero : MonoBehaviour {

	public BallHero m_target;
	public float m_LeftRotation = -7.0f;
	public float m_RightRotation = 7.0f;
	
	private Vector3 mDistance;
	private Vector3 mBaseAngles; 
	void Awake()
	{
		mDistance = m_target.transform.position - transform.position;
		// Pitch and roll from Awake are kept, and only the y angle is replaced on each pass.
		mBaseAngles = transform.localRotation.eulerAngles;
	}
	
	void Start()
	{
		StartCoroutine(Loop());
	}	
	IEnumerator Loop()
	{
		while(true)
		{
		
			transform.position = m_target.transform.position - mDistance;
		
			Vector3 angle = mBaseAngles;
			if(m_target.IsForwardLeft)
			{
			    angle.y = m_LeftRotation;
			}
			else
			{
				angle.y = m_RightRotation;
			}
			transform.localEulerAngles = angle;
			
			yield return new WaitForSeconds(0.02f);
		}
	}
}
