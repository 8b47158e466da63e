/// <summary>
/// 墙体类型：来回的，挡在前面的，狭窄的挡在前面
/// </summary>
public enum WallType
{
	/// <summary>
	/// Walls that move back and forth.
	/// </summary>
	Alternate = 1,
	/// <summary>
	/// Walls that block the path ahead.
	/// </summary>
	Parallel = 2,
	/// <summary>
	/// Blocking walls on a narrow path.
	/// </summary>
	Narrow = 3,
}
