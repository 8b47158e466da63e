/*
 * Holds this object at the offset from the target that it had in Start, reapplying it every frame
 * while enabled.
 */
using UnityEngine;
using System.Collections;
 
public class FollowCollider : MonoBehaviour {
	
	public Transform m_Target;
	private static readonly float LOOP_INTERVAL = 0.02f;
	
	[HideInInspector]
	public bool m_IsEnabled = true;	
	
	private Vector3 pos;
	private Vector3 mOffset;
	
	// Use this for initialization
	void Start () {
		
		// Target minus self, so target position minus this offset restores the gap: target (5,0,0)
		// and self (2,0,0) give (3,0,0).
		mOffset = m_Target.position - transform.position;
	}
	
	IEnumerator FollowTarget()
	{
		while(m_IsEnabled)
		{
			transform.position = m_Target.position - mOffset;
			yield return new WaitForSeconds(LOOP_INTERVAL);
		}
		
	}
	void Update()
	{
		if(m_IsEnabled)
		{
			transform.position = m_Target.position - mOffset;
		}
	}
}
