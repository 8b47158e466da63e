using UnityEngine;

/// <summary>
/// A pooled level segment that owns its tiles, coins, stars and collider, and can return all of
/// them through AllChildren.
/// </summary>
public interface IPath: IReturnable
{
	/// <summary>
	/// 该Path的数据
	/// </summary>
	IPathData PathData { get; set; }

	/// <summary>
	/// 碰撞体
	/// </summary>
	PathCollider Collider { get; set; }

	/// <summary>
	/// 管理此指针的外部管理器
	/// </summary>
	LevelObjectsMgr Manager { get; set; }

	/// <summary>
	/// 所有Path包含的Child指针队列，方便进行pool操作
	/// </summary>
	IReturnable[] AllChildren { get; }

	/// <summary>
	/// 获取该指针上的Tile实例
	/// </summary>
	Tile[] Tiles { get; }

	/// <summary>
	/// 获取该指针上的Coin实例
	/// </summary>
	Coin[] Coins { get; }

	/// <summary>
	/// 获取该指针上的Star实例
	/// </summary>
	Star[] Stars { get; }

	/// <summary>
	/// 返回该指针在世界坐标上最靠近+Z边的Z值
	/// </summary>
	float FurthestZ { get; }

	/// <summary>
	/// 返回该指针在世界坐标上最靠近-Z边的Z值
	/// </summary>
	float NearestZ { get; }

	/// <summary>
	/// 将Tile实例添加到Tiles数组中
	/// </summary>
	void AddTile(Tile pTile);

	/// <summary>
	///	将Coin实例添加到Coins数组中
	/// </summary>
	void AddCoin(Coin pCoin);

	/// <summary>
	///	将Star实例添加到Stars数组中
	/// </summary>
	void AddStar(Star pStar);

	/// <summary>
	/// 使所有子对象的Collider（不包含gravity的Collider）都为enable态 或 disable态
	/// </summary>
	void SetColliderOnChildren(bool pEnabled);

	/// <summary>
	/// 激活Path
	/// </summary>
	void Enter();
}
