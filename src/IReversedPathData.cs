/// <summary>
/// 让路面上所有物件都反向的Path，可以产生镜像效果
/// </summary>
public interface IReversedPathData : IPathData
{
	/// <summary>
	/// 墙体是否反向
	/// </summary>
	bool IsWallReversed { get; set; }
}
