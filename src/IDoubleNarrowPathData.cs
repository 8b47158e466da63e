/// <summary>
/// Data of two narrow lanes, each with its own offset, tile count and coins.
/// </summary>
public interface IDoubleNarrowPathData : IPathData
{
	float LeftOffset { get; }
	float RightOffset { get; }
	int LeftTileCount { get; }
	int RightTileCount { get; }
	float LeftLength { get; }
	float RightLength { get; }
	CoinData LeftCoinData { get; }
	CoinData RightCoinData { get; }
}
