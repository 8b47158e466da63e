/// <summary>
/// 坡度方向，上，或下
/// </summary>
public enum RampDirection
{
	/// <summary>
	/// Starts at 1, so a default value of 0 matches no member.
	/// </summary>
	Upward = 1,
	/// <summary>
	/// Slopes down.
	/// </summary>
	Downward = 2,
}
