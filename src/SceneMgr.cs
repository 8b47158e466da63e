/*
 * Cycles through visual themes, each a GraphicConfig of tile and wall materials, fog, ambient and
 * camera colours, and the ball names the theme may not be used with. SwitchTheme moves to the next
 * config in m_GraphicConfigs, skipping any that list the current ball. It then applies that config
 * to every pooled tile and wall and to the render settings. The per-object SwitchTheme overloads
 * let individual tiles and walls take on the current theme. It also shows or hides the trail at
 * round start and end.
 */
using UnityEngine;

[System.Serializable]
public class GraphicConfig
{
    public Material m_TileMaterial;
    public Material m_NarrowTileMaterial;
    public Material m_AlternateWallMaterial;
    public Material m_ParallelWallMaterial;

    public Color m_FogColor;
    public Color m_AmbientEquatorColor;
    public Color m_SkyColor;
    public Color m_CameraColor;

    /// <summary>
    /// Compared with the Name of the current playing shop item; a match makes the theme unusable.
    /// </summary>
    public string[] m_InvalidBallNames;
}

public class SceneMgr : MonoBehaviour 
{
    public Camera m_Camera;
    public GraphicConfig[] m_GraphicConfigs;
    public UnityStandardAssets.ImageEffects.MotionBlur m_BlurEffect;
    public float m_BlurAmount = .8f;

    private GraphicConfig mCurrentConfig;

    private static SceneMgr _inst;
    /// <summary>
    /// -1 until the first GetNewConfig call sets it.
    /// </summary>
    private int mCurrentConfigIndex = -1;

    public static SceneMgr Inst
    {
        get
        {
            return _inst;
        }
    }

    private void Awake() 
    {
        _inst = this;
    }

	public void SwitchTheme() 
    {
        mCurrentConfig = GetNewConfig();
        // Keeps advancing until a config that allows the current ball is found.
        while (IsThemeInvalid(mCurrentConfig))
        {
            mCurrentConfig = GetNewConfig();
        }

        DoSwitchTheme();
	}
    /// <summary>
    /// Does nothing before the first SwitchTheme has chosen a config.
    /// </summary>
    public void SwitchTheme(Tile pTile) 
    { 
        if (mCurrentConfig != null)
        {
            UpdateMaterial(pTile, mCurrentConfig.m_TileMaterial);
        }
	}

    public void SwitchTheme(Obstacle pWall) 
    {
		if (mCurrentConfig != null) 
		{
			Material mat = pWall.m_WallType == WallType.Alternate ? mCurrentConfig.m_AlternateWallMaterial : mCurrentConfig.m_ParallelWallMaterial;
			UpdateMaterial(pWall, mat);
		}
	}

    public void SetBlurEnabled(bool pBlurEnabled)
    {
    }

    public void OnRoundStart()
    {
        // The trail is shown only for balls unlocked with money.
        if (GameMgr.Inst.CurrentPlayingShopItem.UnlockType == TallaFen.Tools.Shop.ItemUnlockType.Money) {
            TrailMgr.Inst.ShowTrail();
        }
    }

    public void OnRoundFinished()
    {
        TrailMgr.Inst.HideTrail();
    }

    public void OnHeroChanged()
    {
        if (GameMgr.Inst.CurrentPlayingShopItem == null) {
            return;
        }
        // After the hero changes, the theme moves on if the current one excludes the new ball.
        if (IsThemeInvalid(mCurrentConfig)) {
            SwitchTheme();
        }
    }
    private bool IsThemeInvalid(GraphicConfig pConfig)
    {
        // A null config, or a null or empty name list, counts as valid.
        if (pConfig == null) {
            return false;
        }
        string[] names = pConfig.m_InvalidBallNames;
        if (names == null) {
            return false;
        }

        if (names.Length == 0) {
            return false;
        }
        string name;
        string ballName = GameMgr.Inst.CurrentPlayingShopItem.Name;
        for (int i = 0; i < names.Length; i++) {
            name = names[i];
            if (name == ballName) {
                return true;
            }
        }
        return false;
    }

	private GraphicConfig GetNewConfig()
	{
		if (m_GraphicConfigs == null)
			return null;

		// The first call always returns index 0; later calls wrap, so with 3 configs index 2 goes
		// to 0.
		if (mCurrentConfig == null)
			return m_GraphicConfigs[mCurrentConfigIndex = 0];
		
		int index = mCurrentConfigIndex + 1;
		if (index >= m_GraphicConfigs.Length)
			index = 0;
			
		return m_GraphicConfigs[mCurrentConfigIndex = index];
	}

	private static void UpdateMaterial(IVisualModule pObj,Material pNewMaterial) 
	{
		// Reading .material gives this renderer its own material instance; after the shared
		// material is assigned, that instance is destroyed so it is not left behind.
		Material old = pObj.Renderer.material;
		pObj.Renderer.sharedMaterial = pNewMaterial;
		Object.Destroy(old);
	}

    private void DoSwitchTheme()
    {
        GraphicConfig cfg = mCurrentConfig;
        m_Camera.backgroundColor = cfg.m_CameraColor;
		
		ModulePool pool = GameMgr.Inst.ObjectPool;
		// Any pool array may be null and is then skipped; end tiles use the narrow tile material.
		Tile[] tiles = pool.NormalTiles;
		Tile[] narrows = pool.NarrowTiles;
		Tile[] endTiles = pool.EndTiles;
		Obstacle[] alters = pool.AlternateWalls;
		Obstacle[] paras = pool.ParallelWalls;

		if(tiles != null)
		    foreach (Tile t in tiles)
				UpdateMaterial(t,cfg.m_TileMaterial);

		if(narrows != null)
			foreach(Tile t in narrows)
				UpdateMaterial(t,cfg.m_NarrowTileMaterial);
		
		if(endTiles != null)
			foreach(Tile t in endTiles)
				UpdateMaterial(t,cfg.m_NarrowTileMaterial);

		if(alters != null)
			foreach(Obstacle o in alters)
				UpdateMaterial(o,cfg.m_AlternateWallMaterial);
		
		if(paras != null)
			foreach(Obstacle o in paras)
				UpdateMaterial(o,cfg.m_ParallelWallMaterial);

		RenderSettings.fogColor = cfg.m_FogColor;
		RenderSettings.ambientEquatorColor = cfg.m_AmbientEquatorColor;
		RenderSettings.ambientSkyColor = cfg.m_SkyColor;
    }
}
