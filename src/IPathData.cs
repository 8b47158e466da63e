using UnityEngine;

/// <summary>
/// 每个Path都有一个PathData，PathData决定了Path上有什么物品，以及他们的位置
/// </summary>
public interface IPathData : ITemplateData<IPathData>
{
	/// <summary>
	/// Wall信息列表
	/// </summary>
	WallData[] WallData { get; }

	/// <summary>
	/// 金币信息
	/// </summary>
	CoinData CoinData { get; }

	/// <summary>
	/// 获取或设置Star信息
	/// </summary>
	StarData StarData { get; set; }

	/// <summary>
	/// 获取或设置路径类型
	/// </summary>
	RoadType RoadType { get; set; }

	/// <summary>
	/// 获取或设置指针起点
	/// </summary>
	Vector3 StartPos { get; set; }
	/// <summary>
	/// 获取或设置指针终点
	/// </summary>
	Vector3 EndPos { get; set; }
	/// <summary>
	/// 第一个Wall
	/// </summary>
	WallData FirstWall { get; }

	/// <summary>
	/// 最后一个Wall
	/// </summary>
	WallData LastWall { get; }

	/// <summary>
	/// 返回Path的长度
	/// </summary>
	float Length { get;  }

	/// <summary>
	/// 该Path的设置
	/// </summary>
	PathSettings Settings { get; set; }

	/// <summary>
	/// 文件中指定的路径上的 Tile 数量
	/// </summary>
	int TileCount { get; }
}
