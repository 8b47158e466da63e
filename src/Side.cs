/// <summary>
/// 方向类型
/// </summary>
public enum Side
{
	/// <summary>
	/// Starts at 1, so 0 matches no member.
	/// </summary>
	Left = 1,
	/// <summary>
	/// The right side.
	/// </summary>
	Right = 2,
}
