/*
 * Builds the road ahead of the hero from path data. Each data entry picks a pooled path object of
 * its road type, which gets its ground tiles, walls, coins, stars and edge colliders placed along
 * it before it is handed to the LevelObjectsMgr. Entries come from a fixed level list
 * (mLevelPathDatas, filled by GenerateLevelDatas) or, while that list is null, from a 128-slot
 * random buffer (mPathDatas, filled by GenerateDatas) that is refilled once it is used up. Every
 * ground builder moves FurthestTile to its last placed tile, and both generators start measuring
 * from FurthestTile's far end, so a new batch always continues from the furthest tile built so
 * far.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class EdgeSpawner : MonoBehaviour 
{
	/// <summary>
	/// Forward distance ahead of the hero that UpdateBirds measures from on each round.
	/// </summary>
	private const float DISTANCE_BEFORE_HERO = 40.0f;
	private const float DISTANCE_BEFORE_HERO_MAX = 80.0f;
	
	/// <summary>
	/// UpdateBirds waits BIRD_INTERVAL_MAX once, then a random time between BIRD_INTERVAL and
	/// BIRD_INTERVAL_MAX before each later round.
	/// </summary>
	private const float BIRD_INTERVAL = 20.0f;
	private const float BIRD_INTERVAL_MAX = 30.0f;
	private const float BIRD_Y_MIN = 5.0f;
	private const float BIRD_Y_MAX = 10.0f;
	/// <summary>
	/// Passed to Utility.RandomBool for each tile's bird roll in CreateBirdInTrees.
	/// </summary>
	private const int BIRD_TREE_PRABOBILITY = 10;
	/// <summary>
	/// Offsets added to a tile's position: index 0 is used when the bird is on the left screen,
	/// index 1 otherwise.
	/// </summary>
	private static readonly Vector3[] BIRDS_TREE_POS_LOCAL = new [] {	new Vector3 (13.1f, 7.74f, 67.24f),
																		new Vector3 (-11.43f, 8.71f, 38.69f)
																	};
	/// <summary>
	/// Size of the random path buffer; GenerateDatas fills every slot, and CreateObjects reads one
	/// slot per call, filling the buffer again once it is used up.
	/// </summary>
	private const int PATH_COUNT = 128;
	/// <summary>
	/// Exclusive end slots of the difficulty bands in GenerateDatas. Slots 0-2 are easy only while
	/// the tutorial score is not reached, the slots up to 7 are normal, and 8-127 are hard. Once
	/// the score is reached, count starts at 0 in the normal loop, so slots 0-7 are all normal.
	/// </summary>
	private const int PATH_EASY = 3;
	private const int PATH_NORMAL = 8;
	
	public LevelGenerator m_LevelGenerator;
	public ModulePool m_Pool;
	public LevelObjectsMgr m_Mgr;

	public Transform m_Hero;
	/// <summary>
	/// Only its x is read; it is the lateral centre for path starts, walls and edge colliders.
	/// </summary>
	public Vector3 m_RoadCenter;

	#region private vars
	private Tile m_FurthestTile;
	/// <summary>
	/// Falls back to the pool's start tile while nothing has been built, so generation right after
	/// a reset measures from the start tile.
	/// </summary>
	public Tile FurthestTile
	{
		get{ 
			if (m_FurthestTile == null) {
				return m_Pool.m_StartTile;
			}
			return m_FurthestTile;
		}
		set{ m_FurthestTile = value; }
	}
	
	/// <summary>
	/// Road type that current path uses
	/// </summary>
	private RoadType mPreRoadType = RoadType.Narrow;
	
	/// <summary>
	/// level path data
	/// </summary>
	private IPathData[] mLevelPathDatas;
	/// <summary>
	/// Next slot of mPathDatas to build; a reset, or a new batch once the buffer is used up, sets
	/// it back to 0.
	/// </summary>
	private int mCurrentPathIndex;
	/// <summary>
	/// Next entry of mLevelPathDatas to build; once it equals the list length, the level has no
	/// more paths to create.
	/// </summary>
	private int mLevelCurrentPathIndex;
	
	/// <summary>
	/// normal level path data
	/// </summary>
	private IPathData[] mPathDatas = new IPathData[PATH_COUNT];
	#endregion
	
	#region MonoBehaviour functions
	/// <summary>
	/// Raises the level reset event.
	/// </summary>
	protected virtual void OnLevelReset()
	{
		// Clearing the furthest tile first makes GenerateLevelDatas start again from the pool's
		// start tile, after DestroyLevelData has recycled the old objects.
		m_FurthestTile = null;
		DestroyLevelData ();
		mCurrentPathIndex = 0;
		GenerateLevelDatas ();
	}
	
	/// <summary>
	/// Raises the reset event.
	/// </summary>
	protected virtual void OnReset()
	{
		m_FurthestTile = null;
		// DestroyLevelData nulls mLevelPathDatas, so after this reset CreateObjects reads from the
		// refilled random buffer.
		DestroyLevelData ();
		mCurrentPathIndex = 0;
		GenerateDatas ();
	}
	
	/// <summary>
	/// Creates the objects.
	/// </summary>
	protected virtual void CreateObjects()
	{
		Vector3 tPathEndPos = Utility.TransFowardThePath (FurthestTile.transform.position, FurthestTile.Length * 0.5f);
		tPathEndPos.x = m_RoadCenter.x;
		IPathData tPathData;
		// A level list, when present, takes precedence over the random buffer.
		if(mLevelPathDatas != null)
		{
			tPathData = mLevelPathDatas[mLevelCurrentPathIndex++];
			// The list's last entry becomes the end path instead of a regular one. With 5 entries,
			// the call that reads index 4 leaves the index at 5 and builds an EndPath.
			if(mLevelCurrentPathIndex == mLevelPathDatas.Length)
			{
				CreateEndPath (tPathData, m_Mgr);
				return;
			}
		}
		else
		{
			// A used-up buffer is regenerated from the current FurthestTile, so the new batch
			// continues where the built road ends.
			if (mCurrentPathIndex == PATH_COUNT) {
				mCurrentPathIndex = 0;
				GenerateDatas ();
			}
			tPathData = mPathDatas[mCurrentPathIndex++];
		}
		CreatePath (tPathData, m_Mgr);
	}
	#endregion
	
	#region Public functions
	public void Reset()
	{
		OnReset ();
	}
	
	public void LevelReset()
	{
		OnLevelReset ();
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init ()
	{
		// The pool is initialised before GenerateDatas reads FurthestTile, which may still be the
		// pool's start tile.
		m_Pool.Init ();
		GenerateDatas ();
	}

	/// <summary>
	/// init level state.
	/// </summary>
	public void InitLevel()
	{
		GenerateLevelDatas ();
	}
	
	/// <summary>
	/// Begin the spawning of the object.
	/// </summary>
	public void Begin ()
	{
	}
	
	/// <summary>
	/// Stop the spawning of the object.
	/// </summary>
	public void Stop ()
	{
	}
	
	/// <summary>
	/// Create the new path of the edge.
	/// </summary>
	public void CreateNewObjects ()
	{
		// Old paths are recycled even when nothing new is built. Once the level list is exhausted
		// (for 5 entries, index 5), no more objects are created. The null check keeps
		// random-buffer mode always building.
		m_Mgr.RecyclePath ();
		if(mLevelCurrentPathIndex != 0 && mLevelPathDatas != null && mLevelCurrentPathIndex >= mLevelPathDatas.Length)
			return;
		CreateObjects ();
	}
	
	/// <summary>
	/// Creates the start objects arround the hero.
	/// </summary>
	/// <param name="pPathCount">P path count.</param>
	public void CreateStartObjects (int pPathCount)
	{
		Vector3 tPathStartPos = Utility.TransFowardThePath (FurthestTile.transform.position, 101.9913f);
		tPathStartPos.x = m_RoadCenter.x;
		// Unlike CreateObjects, this takes entries straight from the active source without
		// refilling the random buffer or building the end path, so pPathCount must fit within the
		// slots that remain.
		for (int i = 0; i < pPathCount; i++) {
			IPathData tPathData;
			if(mLevelPathDatas != null)
			{
				tPathData = mLevelPathDatas[mLevelCurrentPathIndex++];
			}
			else
			{
				tPathData = mPathDatas[mCurrentPathIndex++];
			}
			CreatePath (tPathData, m_Mgr);
			tPathStartPos = Utility.TransFowardThePath (tPathStartPos, tPathData.Length);
		}
	}

	/// <summary>
	/// Creates the tutorial objects.
	/// </summary>
	public void CreateTutorialObjects()
	{
		Vector3 tTutorialPathStartPos = Utility.TransFowardThePath (FurthestTile.transform.position, 101.9913f);
		tTutorialPathStartPos.x = m_RoadCenter.x;
		// Tutorial data comes from the generator directly, so neither buffer index moves.
		IPathData tPathData = m_LevelGenerator.CreateTutorialData (tTutorialPathStartPos);
		CreatePath (tPathData, m_Mgr);
	}
	
	public void RemoveRampPath(bool pDelayed)
	{
		// The delayed form waits for the end of the frame through DoReplaceRampPath before the
		// generator replaces the start ramp path.
		if(pDelayed)
		{
			StartCoroutine (DoReplaceRampPath ());
		}
		else
		{
			m_LevelGenerator.ReplaceStartRampPath ();
		}
	}
	#endregion
	
	#region Private functions
	/// <summary>
	/// Creates the path.
	/// </summary>
	/// <param name="pData">P data.</param>
	private void CreatePath(IPathData pData, LevelObjectsMgr pLevelMgr)
	{
		mPreRoadType = pData.RoadType;
		// BrokenNarrow shares the double-narrow builder. Any other unlisted road type builds
		// nothing, and its entry is still consumed.
		switch (pData.RoadType) 
		{
		case RoadType.Normal:
			CreateNormalPath (pData, pLevelMgr);
			break;
		case RoadType.Narrow:
			CreateNarrowPath(pData, pLevelMgr);
			break;
		case RoadType.Ramp:
			CreateRampPath(pData, pLevelMgr);
			break;
		case RoadType.DoubleNarrow:
		case RoadType.BrokenNarrow:
			CreateDoubleNarrowPath(pData, pLevelMgr);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Create the end path.
	/// </summary>
	/// <param name="pData">P data.</param>
	private void CreateEndPath(IPathData pData, LevelObjectsMgr pLevelMgr)
	{
		// End paths use end tiles and edge colliders only, with no walls, coins or stars.
		EndPath tPath = m_Pool.GetNewEndPath ();
		tPath.PathData = pData;
		tPath.Trans.position = pData.StartPos;
		
		// create ground
		CreateEndPathGround (tPath);
		CreateEdgeColliders (tPath);
		
		// add to mgr
		pLevelMgr.AddPath (tPath);
	}
	
	/// <summary>
	/// Creates the normal path.
	/// </summary>
	/// <param name="pData">P data.</param>
	private void CreateNormalPath(IPathData pData, LevelObjectsMgr pLevelMgr)
	{
		// Ground is laid first, so FurthestTile and the path's tile list are set before walls,
		// pickups, colliders and the bird roll.
		NormalPath tPath = m_Pool.GetNewNormalPath ();
		tPath.PathData = pData;
		tPath.Trans.position = pData.StartPos;
		
		// create ground
		CreatePathGround (tPath);
		CreateWalls (tPath);
		CreateCoins (tPath);
		CreateStars (tPath);
		CreateEdgeColliders (tPath);
		// A path holds one bird, so the tiles roll in turn until one gets it.
		foreach (Tile tTile in tPath.Tiles) {
			if (tPath.Bird == null) CreateBirdInTrees (tTile, tPath);
		}
		
		// add to mgr
		pLevelMgr.AddPath (tPath);
	}
	
	/// <summary>
	/// Creates the narrow path.
	/// </summary>
	/// <param name="pData">P data.</param>
	private void CreateNarrowPath(IPathData pData, LevelObjectsMgr pLevelMgr)
	{
		// Narrow paths use their own collider placement, which follows the strip's
		// HorizontalOffset rather than the road centre.
		NarrowPath tPath = m_Pool.GetNewNarrowPath ();
		tPath.PathData = pData;
		tPath.transform.position = pData.StartPos;
		// create ground
		CreatePathGround (tPath);
		CreateCoins (tPath);
		CreateStars (tPath);
		CreateNarrowEdgeColliders (tPath);
		
		pLevelMgr.AddPath (tPath);
	}
	
	/// <summary>
	/// Creates the ramp path.
	/// </summary>
	/// <param name="pData">P data.</param>
	private void CreateRampPath(IPathData pData, LevelObjectsMgr pLevelMgr)
	{
		RampPath tPath = m_Pool.GetNewRampPath ();
		tPath.PathData = pData;
		Vector3 tStartPos = pData.StartPos;
		tPath.transform.position = tStartPos;
		
		// The bonus coin keeps its current height. BonusData.Position.x is a lateral offset and .y
		// is a plain z offset from the start. Start (0, _, 100) with Position (2, 15) gives x 2, z
		// 115.
		IRampPathData tData = tPath.PathData as IRampPathData;
		Vector2 tCoinPos = tData.BonusData.Position;
		Vector3 tBonusPos = tPath.BonusCoinTrans.position;
		tBonusPos.x = tStartPos.x + tCoinPos.x;
		tBonusPos.z = tStartPos.z + tCoinPos.y;
		tPath.BonusCoinTrans.position = tBonusPos;
		
		// create ground
		CreatePathGround (tPath);
		CreateWalls (tPath);
		CreateCoins (tPath);
		CreateStars (tPath);
		CreateEdgeColliders (tPath);
		
		// add to mgr
		pLevelMgr.AddPath (tPath);
	}
	
	/// <summary>
	/// Creates the double narrow path.
	/// </summary>
	/// <param name="pData">P data.</param>
	private void CreateDoubleNarrowPath(IPathData pData, LevelObjectsMgr pLevelMgr)
	{
		IDoubleNarrowPath tPath;
		
		// A broken path comes from its own pool and also gets the break collider at the end.
		if(pData.RoadType == RoadType.BrokenNarrow)
		{
			tPath = m_Pool.GetNewBrokenNarrowPath();
		}
		else
		{
			tPath = m_Pool.GetNewDoubleNarrowPath ();
		}
		tPath.PathData = pData;
		tPath.Trans.position = pData.StartPos;
		
		// create ground
		CreatePathGround (tPath);
		CreateCoins (tPath);
		CreateStars (tPath);
		CreateEdgeColliders (tPath);
		
		if(pData.RoadType == RoadType.BrokenNarrow)
		{
			CreateBrokenCollider(tPath as IBrokenNarrowPath);
		}
		
		pLevelMgr.AddPath (tPath);
	}
	
	/// <summary>
	/// Places TileCount end tiles centre to centre. Each tile sits half a tile length ahead of the
	/// previous tile's far end, with x pinned to StartPos.x and y taken from the end-tile template.
	/// With length L, the tile centres lie L/2, 3L/2 and so on ahead of the start. With a TileCount
	/// of zero, FurthestTile is left unchanged.
	/// </summary>
	private void CreateEndPathGround(IPathWithWalls pPath)
	{
		IPathData tData = pPath.PathData;
		
		int tTileCount = 0;
		Vector3 tPos = tData.StartPos;
		Tile tNewTile, tTemplTile;
		float tTileLength = 0.0f;
		
		tPos = tData.StartPos;
		tTemplTile = m_Pool.m_EndTileTemplate;
		tTileLength = 203.9826f;
		
		float tHalfLength = tTileLength * 0.5f;
		tTileCount = tData.TileCount;
		for (int i = 0; i < tTileCount; i++) 
		{
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			tPos.x = tData.StartPos.x;
			tPos.y = tTemplTile.Trans.position.y;
			tNewTile = m_Pool.GetNewEndTile ();
			tNewTile.Trans.position = tPos;
			pPath.AddTile (tNewTile);
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			FurthestTile = tNewTile;
		}
	}
	
	/// <summary>
	/// Creates the path ground.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreatePathGround(IPathWithWalls pPath)
	{
		// Same stepping as the end-ground builder, using regular tiles and the regular tile
		// template's height.
		IPathData tData = pPath.PathData;
		
		int tTileCount = 0;
		Vector3 tPos = tData.StartPos;
		Tile tNewTile, tTemplTile;
		float tTileLength = 0.0f;
		
		tPos = tData.StartPos;
		tTemplTile = m_Pool.m_TileTemplate;
		tTileLength = 203.9826f;
		
		float tHalfLength = tTileLength * 0.5f;
		tTileCount = tData.TileCount;
		for (int i = 0; i < tTileCount; i++) 
		{
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			tPos.x = tData.StartPos.x;
			tPos.y = tTemplTile.Trans.position.y;
			tNewTile = m_Pool.GetNewTile ();
			tNewTile.Trans.position = tPos;
			pPath.AddTile (tNewTile);
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			FurthestTile = tNewTile;
		}
	}
	
	/// <summary>
	/// Overload for IEndPath targets: end tiles laid with the same half-length stepping.
	/// </summary>
	private void CreatePathGround(IEndPath pPath)
	{
		IEndPathData tData = pPath.PathData as IEndPathData;
		
		int tTileCount = 0;
		Vector3 tPos = tData.StartPos;
		Tile tNewTile, tTemplTile;
		float tTileLength = 0.0f;
		
		tPos = tData.StartPos;
		tTemplTile = m_Pool.m_EndTileTemplate;
		tTileLength = 203.9826f;
		
		float tHalfLength = tTileLength * 0.5f;
		tTileCount = tData.TileCount;
		for (int i = 0; i < tTileCount; i++) 
		{
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			tPos.x = tData.StartPos.x;
			tPos.y = tTemplTile.Trans.position.y;
			tNewTile = m_Pool.GetNewEndTile ();
			tNewTile.Trans.position = tPos;
			pPath.AddTile (tNewTile);
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			FurthestTile = tNewTile;
		}
	}
	
	/// <summary>
	/// Creates the path ground.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreatePathGround(INarrowPath pPath)
	{
		// Narrow tiles are shorter and shifted sideways by HorizontalOffset. StartPos.x 0 with an
		// offset of 3 puts every tile at x 3.
		INarrowPathData tData = pPath.PathData as INarrowPathData;
		
		int tTileCount = 0;
		Vector3 tPos = tData.StartPos;
		Tile tNewTile, tTemplTile;
		float tTileLength = 0.0f;
		
		// create narrow tiles
		tPos = tData.StartPos;
		tTemplTile = m_Pool.m_NarrowTileTemplate;
		tTileLength = 40.00001f;
		
		float tHalfLength = tTileLength * 0.5f;
		tTileCount = tData.TileCount;
		for (int i = 0; i < tTileCount; i++) 
		{
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			tPos.x = tData.StartPos.x;
			tPos.x += tData.HorizontalOffset;
			tPos.y = tTemplTile.Trans.position.y;
			tNewTile = m_Pool.GetNewNarrowTile ();
			tNewTile.Trans.position = tPos;
			pPath.AddTile (tNewTile);
			tPos = Utility.TransFowardThePath (tPos, tHalfLength);
			FurthestTile = tNewTile;
		}
	}
	
	/// <summary>
	/// Lays two lanes, each starting from StartPos. Both half-steps use the full tTileLength, so
	/// tile i of a lane sits (2i+1) × 20.000006 ahead, at StartPos.x plus the lane's offset. Both
	/// lane counts must be at least one, because the last tile of each lane is compared below.
	/// </summary>
	private void CreatePathGround(IDoubleNarrowPath pPath)
	{
		IDoubleNarrowPathData tData = pPath.PathData as IDoubleNarrowPathData;
		
		Tile tNewTile = null;
		Tile tTemplTile = m_Pool.m_NarrowTileTemplate;
		Tile tNewLeftTile = null;
		Tile tNewRightTile = null;
		float tTileLength = 20.000006f;
		float tOffsetX = tData.LeftOffset;
		
		// narrow
		// create narrow tiles
		for(int j = 0; j < 2; j++)
		{
			Vector3 tPos = tData.StartPos;
			tPos.y = tTemplTile.Trans.position.y;
			int tTileCountTmp = 0;
			if(j == 0)
			{
				tTileCountTmp = tData.LeftTileCount;
				tOffsetX = tData.LeftOffset;
			}
			else if(j == 1)
			{
				tTileCountTmp = tData.RightTileCount;
				tOffsetX = tData.RightOffset;
			}
			for (int i = 0; i < tTileCountTmp; i++) 
			{
				tPos = Utility.TransFowardThePath (tPos, tTileLength);
				tPos.x = tData.StartPos.x;
				tPos.x += tOffsetX;
				tNewTile = m_Pool.GetNewNarrowTile ();
				tNewTile.Trans.position = tPos;
				if(j == 0)
				{
					pPath.AddLeftTile(tNewTile);
					tNewLeftTile = tNewTile;
				}
				else if(j == 1)
				{
					pPath.AddRightTile(tNewTile);
					tNewRightTile = tNewTile;
				}
				tPos = Utility.TransFowardThePath (tPos, tTileLength);
			}
		}
		
		// assign the forthest one in two paths.
		if (Utility.IsFurther (tNewLeftTile.Trans.position.z, tNewRightTile.Trans.position.z)) 
		{
			FurthestTile = tNewLeftTile;
		}
		else 
		{
			FurthestTile = tNewRightTile;
		}
	}
	
	/// <summary>
	/// Creates the walls.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreateWalls(IPathWithWalls pPath)
	{
		// Each wall goes Position.z ahead of the path start, at Position.x relative to the road
		// centre. Wall types GetNewWall returns null for are skipped.
		IPathData tData = pPath.PathData;
		Vector3 tPos = tData.StartPos;
		Obstacle tWall;
		Vector3 tBasePos = tData.StartPos;
		foreach(WallData tWallData in tData.WallData)
		{
			tWall = GetNewWall(tWallData.WallType, tWallData.Side);
			if(tWall == null) continue;
			
			tPos = Utility.TransFowardThePath (tBasePos, tWallData.Position.z);
			tPos.x = tWallData.Position.x + m_RoadCenter.x;
			tPos.y = tWall.Trans.position.y;
			// RealPosition keeps the unshifted spot, set before any animation shift is applied.
			tWall.RealPosition = tPos;
			
			
			if(pPath.AnimationEnabled)
			{
				tWall.AnimationEnabled = true;
				
				// On animated paths the shown position starts 3 units to a random side of
				// RealPosition.
				float tShiftX = Utility.RandomBool() ? -3 : 3;
				if(tWall.AnimationEnabled)
				{
					tPos.x += tShiftX;
				}
			}
			tWall.Trans.position = tPos;
			
			if(tWallData.WallType == WallType.Parallel)
			{
				// Only the parallel wall on the positive-x side has its shadow turned off.
				if(tWallData.Position.x > 0)
				{
					tWall.SetShadowEnabled(false);
				}
			}
			
			pPath.AddWall (tWall);
		}
	}
	
	/// <summary>
	/// Gets the new wall.
	/// </summary>
	/// <returns>The new wall.</returns>
	/// <param name="pWallType">P wall type.</param>
	/// <param name="pWallSide">P wall side.</param>
	private Obstacle GetNewWall(WallType pWallType, Side pWallSide)
	{
		// Narrow and unknown wall types return null, which CreateWalls skips.
		Obstacle tWall = null;
		switch (pWallType) 
		{
		case WallType.Alternate:
			tWall = m_Pool.GetNewAlternateWall (pWallSide);
			break;
		case WallType.Parallel:
			tWall = m_Pool.GetNewParallelWall ();
			break;
		case WallType.Narrow:
			break;
		default:
			break;
		}
		return tWall;
	}
	
	/// <summary>
	/// Creates the stars.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreateStars(IPathWithWalls pPath)
	{
		// Places at most one star. Its x is the template x plus the offset's x, its y sits 0.5
		// above the template, and it lies the offset's y ahead of the path start z. GenerateDatas
		// clears StarData on every random-buffer entry, so those paths get no star.
		IPathData tData = pPath.PathData;
		if (tData.StarData != null) {
			Vector3 tPos = tData.StartPos;
			Star tStar;
			Vector3 tTmplPos = m_Pool.m_StarTemplate.Trans.position;
			Vector2 tStarPos = tData.StarData.StarPositionOffsets;
			float tPosX = tTmplPos.x;
			float tPosY = m_Pool.m_StarTemplate.Trans.position.y;
			Vector2 tPosEle = tStarPos;
			tStar = m_Pool.GetNewStar ();
			tStar.m_StarNum = tData.StarData.m_starNum;
			tTmplPos.x = tPosX + tPosEle.x;
			tTmplPos.y = tPosY + 0.5f;
			tTmplPos.z = tPos.z;
			tTmplPos = Utility.TransFowardThePath (tTmplPos, tPosEle.y);				
			tStar.Trans.position = tTmplPos;
			pPath.AddStar (tStar);
		}
	}
	
	/// <summary>
	/// Creates the stars.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreateStars(INarrowPath pPath)
	{
		// The narrow star keeps the template's x and y; only the offset's y is used, as a forward
		// distance from the start z.
		IPathData tData = pPath.PathData;
		if (tData.StarData != null) {
			Star tStar;
			Vector3 tTmplPos = m_Pool.m_StarTemplate.Trans.position;
			Vector2 tStarPos = tData.StarData.StarPositionOffsets;
			float tPosX = tTmplPos.x;
			float tPosZ = tData.StartPos.z;
			float tPosY = m_Pool.m_StarTemplate.Trans.position.y;
			Vector2 tPosEle = tStarPos;
			tStar = m_Pool.GetNewStar ();
			tStar.m_StarNum = tData.StarData.m_starNum;
			tTmplPos.y = tPosY;
			tTmplPos.z = tPosZ;
			tTmplPos = Utility.TransFowardThePath (tTmplPos, tPosEle.y);
			tStar.Trans.position = tTmplPos;
			pPath.AddStar (tStar);
		}
	}
	
	/// <summary>
	/// Creates the stars.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreateStars(IDoubleNarrowPath pPath)
	{
		// Same placement as the narrow star: template x and y, forward by the offset's y from the
		// start z.
		IPathData tData = pPath.PathData;
		if (tData.StarData != null) {
			Star tStar;
			Vector3 tTmplPos = m_Pool.m_StarTemplate.Trans.position;
			Vector2 tStarPos = tData.StarData.StarPositionOffsets;
			float tPosX = tTmplPos.x;
			float tPosZ = tData.StartPos.z;
			float tPosY = m_Pool.m_StarTemplate.Trans.position.y;
			Vector2 tPosEle = tStarPos;
			tStar = m_Pool.GetNewStar ();
			tStar.m_StarNum = tData.StarData.m_starNum;
			tTmplPos.y = tPosY;
			tTmplPos.z = tPosZ;
			tTmplPos = Utility.TransFowardThePath (tTmplPos, tPosEle.y);
			tStar.Trans.position = tTmplPos;
			pPath.AddStar (tStar);
		}
	}
	
	/// <summary>
	/// Creates the coins.
	/// </summary>
	/// <param name="pPath">P path.</param>
	private void CreateCoins(IPathWithWalls pPath)
	{
		// One pooled coin per offset. With template x 0 and offset (1.5, 10), the coin goes to x
		// 1.5 and 10 ahead of the start z, at the template height.
		IPathData tData = pPath.PathData;
		Vector3 tPos = tData.StartPos;
		Coin tCoin;
		Vector3 tTmplPos = m_Pool.m_CoinTemplate.Trans.position;
		Vector2[] tCoinPoses = tData.CoinData.CoinPositionOffsets;
		float tPosX = tTmplPos.x;
		float tPosY = m_Pool.m_CoinTemplate.Trans.position.y;
		foreach(Vector2 tPosEle in tCoinPoses)
		{
			tCoin = m_Pool.GetNewCoin ();
			tTmplPos.x = tPosX + tPosEle.x;
			tTmplPos.y = tPosY;
			tTmplPos.z = tPos.z;
			tTmplPos = Utility.TransFowardThePath (tTmplPos, tPosEle.y);
			tCoin.Trans.position = tTmplPos;
			pPath.AddCoin(tCoin);
		}
	}
	
	/// <summary>
	/// Lateral position stays at the template's x; each offset's y is a forward distance from the
	/// start z.
	/// </summary>
	private void CreateCoins(INarrowPath pPath)
	{
		IPathData tData = pPath.PathData;
		Coin tCoin;
		Vector3 tTmplPos = m_Pool.m_CoinTemplate.Trans.position;
		Vector2[] tCoinPoses = tData.CoinData.CoinPositionOffsets;
		float tPosX = tTmplPos.x;
		float tPosZ = tData.StartPos.z;
		float tPosY = m_Pool.m_CoinTemplate.Trans.position.y;
		foreach(Vector2 tPosEle in tCoinPoses)
		{
			tCoin = m_Pool.GetNewCoin ();
			tTmplPos.y = tPosY;
			tTmplPos.z = tPosZ;
			tTmplPos = Utility.TransFowardThePath (tTmplPos, tPosEle.y);
			tCoin.Trans.position = tTmplPos;
			pPath.AddCoin (tCoin);
		}
	}
	
	/// <summary>
	/// The first pass uses the left lane's offsets with LeftOffset, the second the right lane's
	/// with RightOffset. The lane offset is added to the template x and the offset x.
	/// </summary>
	private void CreateCoins(IDoubleNarrowPath pPath)
	{
		IDoubleNarrowPathData tData = pPath.PathData as IDoubleNarrowPathData;
		Coin tCoin;
		Vector3 tTmplPos = m_Pool.m_CoinTemplate.Trans.position;
		Vector2[] tCoinPoses = tData.LeftCoinData.CoinPositionOffsets;
		Vector2 tPosEle = Vector2.zero;
		float tPosX = tTmplPos.x;
		float tPosZ = tData.StartPos.z;
		float tOffsetX = tData.LeftOffset;
		float tPosY = m_Pool.m_CoinTemplate.Trans.position.y;
		for(int i = 0; i < 2; i++)
		{
			foreach(Vector2 tPosEleSub in tCoinPoses)
			{
				tPosEle = tPosEleSub;
				tCoin = m_Pool.GetNewCoin ();
				tTmplPos.x = tPosX + tPosEle.x + tOffsetX;
				tTmplPos.y = tPosY;
				tTmplPos.z = tPosZ;
				tTmplPos = Utility.TransFowardThePath (tTmplPos, tPosEle.y);
				tCoin.Trans.position = tTmplPos;
				pPath.AddCoin (tCoin);
			}
			tCoinPoses = tData.RightCoinData.CoinPositionOffsets;
			tOffsetX = tData.RightOffset;
		}
	}
	
	/// <summary>
	/// Creates the bird in trees.
	/// </summary>
	/// <param name="pTile">P tile.</param>
	/// <param name="pPath">P path.</param>
	private void CreateBirdInTrees(Tile pTile, INormalPath pPath)
	{
		// The tile is skipped when the roll fails, leaving the path birdless so the next tile can
		// roll.
		bool tShouldCreate = Utility.RandomBool (BIRD_TREE_PRABOBILITY);
		if (tShouldCreate == false) {
			return;
		}
		
		// The bird is recorded on both the path and the tile, which stops further rolls in
		// CreateNormalPath.
		Bird tBird = m_Pool.GetNewBird ().GetComponent<Bird>();
		tBird.IsOnLeftScreen = Utility.RandomBool ();
		Vector3 tPos = tBird.IsOnLeftScreen ? BIRDS_TREE_POS_LOCAL [0] : BIRDS_TREE_POS_LOCAL [1];
		tPos += pTile.Trans.position;
		tBird.Position = tPos;
		pPath.Bird = tBird;
		pTile.Bird = tBird;
	}
	
	private Vector3 AdjustCoinPos(Vector3 pPos, List<Obstacle> pExistObjs)
	{
		return pPos;
	}
	
	/// <summary>
	/// Places two pooled colliders beside the road centre. Each sits half the tile width plus half
	/// the collider mesh width out, at mid-path, and is stretched from z scale 1 to the path
	/// length. Normal and Ramp use the wide tile template; other types use the narrow one. With
	/// width 10 and mesh width 2, the sides are ±6 before the nudge.
	/// </summary>
	private void CreateEdgeColliders(IPath pPath)
	{
		IPathData tData = pPath.PathData;
		Vector3 tRPos = tData.StartPos;
		Vector3 tLPos = tRPos;
		Tile tTmpTile = m_Pool.m_NarrowTileTemplate;
		switch (tData.RoadType) {
		case RoadType.Normal:
		case RoadType.Ramp:
			tTmpTile = m_Pool.m_TileTemplate;
			break;
		case RoadType.Narrow:
			tTmpTile = m_Pool.m_NarrowTileTemplate;
			break;
		default:
			break;
		}
		float tWidthHalf = tTmpTile.Width * 0.5f;
		float tPathLength = tData.Length;
		float tLengthHalf = tPathLength * 0.5f;
		float tMeshWidthHalf = Utility.GetMeshSize (m_Pool.m_EdgeColliderTemplate.Trans).x * 0.5f;
		tRPos.x = m_RoadCenter.x + tWidthHalf + tMeshWidthHalf;
		tLPos.x = m_RoadCenter.x - tWidthHalf - tMeshWidthHalf;
		tRPos = Utility.TransFowardThePath (tRPos, tLengthHalf);
		tLPos.z = tRPos.z;
		tRPos.y = m_Pool.m_EdgeColliderTemplate.Trans.position.y;
		tLPos.y = tRPos.y;
		// Narrow paths nudge each side sideways by 1, others by 0.5, in opposite directions.
		float tInverseDistance = tData.RoadType == RoadType.Narrow ? 1.0f : 0.5f;
		tRPos = Utility.TransLeftThePath (tRPos, tInverseDistance);
		tLPos = Utility.TransLeftThePath (tLPos, -tInverseDistance);
		EdgeCollider tLCol = m_Pool.GetNewCollider ();
		EdgeCollider tRCol = m_Pool.GetNewCollider ();
		tLCol.name = "left";
		tLCol.Trans.position = tRPos;
		tRCol.Trans.position = tLPos;
		Vector3 tOriginalScale = new Vector3 (0.0f, 0.0f, 1.0f);
		Vector3 tDestinateScale = new Vector3 (0.0f, 0.0f, tPathLength);
		Utility.ScaleMesh (tLCol.Trans, tOriginalScale, tDestinateScale);
		Utility.ScaleMesh (tRCol.Trans, tOriginalScale, tDestinateScale);
	}

	private void CreateEdgeColliders(IDoubleNarrowPath pPath)
	{
		// Builds one collider pair per lane, centred at the road centre plus the lane offset. Each
		// pair is nudged 0.5 sideways and stretched to that lane's length. The first pass uses
		// left-lane values and then recomputes positions for the right lane.
		IDoubleNarrowPathData tData = pPath.PathData as IDoubleNarrowPathData;
		Vector3 tPos = tData.StartPos;
		tPos.y = m_Pool.m_EdgeColliderTemplate.Trans.position.y;
		Vector3 tRPos = tPos;
		Vector3 tLPos = tPos;
		float tNarrowWidthHalf = m_Pool.m_NarrowTileTemplate.Width * 0.5f;
		float tWidthHalf = Utility.GetMeshSize (m_Pool.m_EdgeColliderTemplate.Trans).x * 0.5f;
		float tPathLength = tData.LeftLength;
		float tLengthHalf = tPathLength * 0.5f;
		float tNarrowOffsetX = m_RoadCenter.x + tData.LeftOffset;
		tRPos.x = tNarrowOffsetX + tNarrowWidthHalf + tWidthHalf;
		tLPos.x = tNarrowOffsetX - tNarrowWidthHalf - tWidthHalf;
		tRPos = Utility.TransFowardThePath (tRPos, tLengthHalf);
		tLPos.z = tRPos.z;
		for(int j = 0; j < 2; j++)
		{
			tRPos = Utility.TransLeftThePath (tRPos, 0.5f);
			tLPos = Utility.TransLeftThePath (tLPos, -0.5f);
			EdgeCollider tRCol = m_Pool.GetNewCollider ();
			EdgeCollider tLCol = m_Pool.GetNewCollider ();
			tRCol.name = "left" + j;
			tLCol.name = "right" + j;
			tRCol.Trans.position = tRPos;
			tLCol.Trans.position = tLPos;
			Vector3 tOriginalScale = new Vector3 (0.0f, 0.0f, 1.0f);
			Vector3 tDestinateScale = new Vector3 (0.0f, 0.0f, tPathLength);
			Utility.ScaleMesh (tRCol.Trans, tOriginalScale, tDestinateScale);
			Utility.ScaleMesh (tLCol.Trans, tOriginalScale, tDestinateScale);
			
			tPathLength = tData.RightLength;
			tLengthHalf = tPathLength * 0.5f;
			tRPos = Utility.TransFowardThePath (tPos, tLengthHalf);
			tLPos.z = tRPos.z;
			tNarrowOffsetX = m_RoadCenter.x + tData.RightOffset;
			tRPos.x = tNarrowOffsetX + tNarrowWidthHalf + tWidthHalf;
			tLPos.x = tNarrowOffsetX - tNarrowWidthHalf - tWidthHalf;
		}
	}
	
	/// <summary>
	/// Puts the narrow strip's two edges along its sides, at its HorizontalOffset and over its
	/// length, as CreateEdgeColliders(IDoubleNarrowPath) does for each lane.
	/// </summary>
	private void CreateNarrowEdgeColliders(INarrowPath pPath)
	{
		INarrowPathData tData = pPath.PathData as INarrowPathData;
		Vector3 tPos = Utility.TransFowardThePath (tData.StartPos, tData.Length * 0.5f);
		tPos.x = m_RoadCenter.x + tData.HorizontalOffset;
		tPos.y = m_Pool.m_EdgeColliderTemplate.Trans.position.y;
		// Half the narrow width, plus half the collider mesh width, plus 0.5. Width 4 with mesh
		// width 1 gives 3, and j = -1 and +1 put one collider on each side.
		float tOffsetX = m_Pool.m_NarrowTileTemplate.Width * 0.5f + Utility.GetMeshSize (m_Pool.m_EdgeColliderTemplate.Trans).x * 0.5f + 0.5f;
		for(int j = -1; j <= 1; j += 2)
		{
			EdgeCollider tCol = m_Pool.GetNewCollider ();
			tCol.Trans.position = Utility.TransLeftThePath (tPos, j * tOffsetX);
			Utility.ScaleMesh (tCol.Trans, new Vector3 (0.0f, 0.0f, 1.0f), new Vector3 (0.0f, 0.0f, tData.Length));
		}
	}
	
	private void CreateBrokenCollider(IBrokenNarrowPath pPath)
	{
		// Moves the path's break collider onto the broken lane's x, past the lane's length by half
		// the mesh's y size. A length of 60 with mesh y 2 puts it 61 ahead of the start.
		IBrokenNarrowPathData tData = pPath.PathData as IBrokenNarrowPathData;
		Transform tTrans = pPath.BrokenPathCollider.transform;
		Side tSide = tData.BrokenSide;
		
		// calculate position
		Vector3 tPos = tData.StartPos;
		float tLength = tSide == Side.Left ? tData.LeftLength : tData.RightLength;
		float tWidthHalf = Utility.GetMeshSize (tTrans).y * 0.5f;
		float tOffsetX = tSide == Side.Left ? tData.LeftOffset : tData.RightOffset;
		tPos.x = m_RoadCenter.x + tOffsetX;
		tPos = Utility.TransFowardThePath (tPos, tLength + tWidthHalf);
		tTrans.position = tPos;
	}
	#endregion
	
	#region Helper functions
	/// <summary>
	/// Nulling the level list switches CreateObjects back to the random buffer. The index is
	/// rewound and every object held by the manager is recycled.
	/// </summary>
	private void DestroyLevelData()
	{
		mLevelPathDatas = null;
		mLevelCurrentPathIndex = 0;
		m_Mgr.RecycleChildren ();
	}

	/// <summary>
	/// After one BIRD_INTERVAL_MAX wait, each round picks a height between BIRD_Y_MIN and
	/// BIRD_Y_MAX and a point DISTANCE_BEFORE_HERO ahead of the hero, then sleeps a random
	/// interval.
	/// </summary>
	IEnumerator UpdateBirds() 
	{
		yield return new WaitForSeconds(BIRD_INTERVAL_MAX);
		float interval = BIRD_INTERVAL;
		float zBeforHero = EdgeSpawner.DISTANCE_BEFORE_HERO;
		while (true) 
		{
			float y = Random.Range(BIRD_Y_MIN, BIRD_Y_MAX);
			float z = Utility.TransFowardThePath(m_Hero.position.z, zBeforHero);

			interval = Random.Range(BIRD_INTERVAL, BIRD_INTERVAL_MAX);
			yield return new WaitForSeconds(interval);
		}
	}
	
	IEnumerator DoReplaceRampPath()
	{
		// Waiting for the end of the frame lets the current frame finish before the start ramp
		// path is replaced.
		yield return new WaitForEndOfFrame ();
		m_LevelGenerator.ReplaceStartRampPath ();
	}
	
	/// <summary>
	/// Generate a batch of datas for the random path
	/// </summary>
	private void GenerateDatas()
	{
		// Below the score threshold, the first PATH_EASY slots are easy. Each path starts where
		// the previous one ends: start + Length, beginning at FurthestTile's far end on the road
		// centre.
		bool isTutorialPassed = (GameData.Inst.BestScore >= 55);
		Vector3 tPathEndPos = Utility.TransFowardThePath (FurthestTile.transform.position, FurthestTile.Length * 0.5f);
		tPathEndPos.x = m_RoadCenter.x;

		// generate level data
		m_LevelGenerator.Reset();

		// generate normal data
		int count = 0;
		if(!isTutorialPassed)
		{
			for(; count < PATH_EASY; count++)
			{
				mPathDatas[count] = m_LevelGenerator.CreatePathData (tPathEndPos, LevelGenerator.PathLevel.easy);
				// Star data is cleared on every random entry, so CreateStars places nothing for
				// them.
				mPathDatas[count].StarData = null;
				tPathEndPos = Utility.TransFowardThePath (tPathEndPos, mPathDatas [count].Length);
			}
		}
		m_LevelGenerator.Reset ();
		for (; count < PATH_NORMAL; count++) {
			mPathDatas [count] = m_LevelGenerator.CreatePathData (tPathEndPos, LevelGenerator.PathLevel.normal);
			mPathDatas[count].StarData = null;
			tPathEndPos = Utility.TransFowardThePath (tPathEndPos, mPathDatas [count].Length);
		}
		m_LevelGenerator.Reset ();
		for (; count < PATH_COUNT; count++) {
			mPathDatas [count] = m_LevelGenerator.CreatePathData (tPathEndPos, LevelGenerator.PathLevel.hard);
			mPathDatas[count].StarData = null;
			tPathEndPos = Utility.TransFowardThePath (tPathEndPos, mPathDatas [count].Length);
		}
	}
	
	/// <summary>
	/// generate level data
	/// </summary>
	private void GenerateLevelDatas()
	{
		mLevelCurrentPathIndex = 0;
		// One slot more than the template count. With 4 templates, the inclusive loop fills
		// indices 0-4 and CreateObjects turns index 4 into the end path.
		mLevelPathDatas = new IPathData[LevelGenerator.m_LevelTemplates.m_LevelTemplate.Length + 1];
		Vector3 tPathEndPos = Utility.TransFowardThePath (FurthestTile.transform.position, FurthestTile.Length * 0.5f);
		tPathEndPos.x = m_RoadCenter.x;
		
		m_LevelGenerator.Reset();
		mCurrentPathIndex = 0;
		for(int pathIndex = 0; pathIndex <= LevelGenerator.m_LevelTemplates.m_LevelTemplate.Length; pathIndex++) {
			m_LevelGenerator.Reset();
			mLevelPathDatas[pathIndex] = m_LevelGenerator.CreateLevelPathData(tPathEndPos, pathIndex);
			// Each path's length is added onto GameMgr.Inst.m_PathLenth; this method never sets it
			// back to zero.
			GameMgr.Inst.m_PathLenth = GameMgr.Inst.m_PathLenth + mLevelPathDatas[pathIndex].Length;
			tPathEndPos = Utility.TransFowardThePath(tPathEndPos, mLevelPathDatas[pathIndex].Length);
		}
	}	
	#endregion
}
