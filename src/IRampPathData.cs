/// <summary>
/// 坡度Path有额外的坡度信息
/// </summary>
public interface IRampPathData : IPathData
{
	/// <summary>
	/// 坡度Path的坡度方向。
	/// </summary>
	RampDirection Direction { get; set; }

	/// <summary>
	/// 突然变宽的那一段路的信息
	/// </summary>
	PathSettings BonusSettings { get; set; }

	/// <summary>
	/// 奖励节点的部分路径信息
	/// </summary>
	BonusData BonusData { get; set; }
}
