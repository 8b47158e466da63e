/*
 * Caches this object's Animator at Start and sets its "AppWall" trigger whenever
 * AppWallStartAniEnd is called.
 */
using UnityEngine;

public class AppWallAniController : MonoBehaviour {

    Animator AppWallAni;
    // Use this for initialization
    void Start () {
        AppWallAni = gameObject.GetComponent<Animator>();
	}
	
    public  void AppWallStartAniEnd()
    {
        AppWallAni.SetTrigger("AppWall");
    }
}
