/// <summary>
/// Two narrow lanes side by side.
/// </summary>
public interface IDoubleNarrowPath : IPath
{
	/// <summary>
	/// 将Tile实例添加到左边的窄道
	/// </summary>
	void AddLeftTile(Tile pTile);

	/// <summary>
	/// 将Tile实例添加到右边的窄道
	/// </summary>
	void AddRightTile(Tile pTile);
}
