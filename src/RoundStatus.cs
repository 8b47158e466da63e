/// <summary>
/// 一局游戏的状态
/// </summary>
public enum RoundStatus
{
	/// <summary>
	/// Ended is 0, so a new field or a default value counts as Ended.
	/// </summary>
	Ended = 0,
	/// <summary>
	/// A round in progress.
	/// </summary>
	Started = 1,
	/// <summary>
	/// A round that is on hold.
	/// </summary>
	Paused = 2,
}
