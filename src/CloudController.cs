/*
 * Moves this object back and forth forever between two local positions at a constant speed, by
 * handing iTween a two-point path with ping-pong looping when Start runs.
 */
using UnityEngine;
using System.Collections;

public class CloudController : MonoBehaviour
{
    public Vector3 m_StartPos;
    public Vector3 m_TargetPos;
    public float m_Speed;
    
    private Vector3 mDefaultPos;
    
	void Awake()
    {
        mDefaultPos = transform.position;
    }
	void Start ()
    {
        PlayAnimation();
	}
    
    void PlayAnimation()
    {
        Hashtable args = new Hashtable();
        Vector3[] path = new Vector3[] { m_StartPos, m_TargetPos };
        
        args.Add("looptype", "pingPong");
        args.Add("easetype", "linear");
        // The path points are read relative to the parent rather than in world space.
        args.Add("islocal", true);
        args.Add("path", path);
        args.Add("speed", m_Speed);
        iTween.MoveTo(gameObject, args);
    }
}
