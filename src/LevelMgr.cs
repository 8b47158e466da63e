/*
 * Holds the LevelObjectsMgr reference assigned to this component in the scene.
 */
using UnityEngine;
using TallaFen.Tools;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;


public class LevelMgr : MonoBehaviour
{
    public LevelObjectsMgr m_Mgr;
    
}
