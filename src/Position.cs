/// <summary>
/// 上，下。表示所处的位置
/// </summary>
public enum Position
{
	/// <summary>
	/// Starts at 1, so a default value of 0 matches no member.
	/// </summary>
	Top = 1,
	/// <summary>
	/// Below.
	/// </summary>
	Bottom = 2,
}
