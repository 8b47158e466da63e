/// <summary>
/// Data of two narrow lanes where one lane is broken off early.
/// </summary>
public interface IBrokenNarrowPathData : IDoubleNarrowPathData
{
	/// <summary>
	/// The lane that is broken off.
	/// </summary>
	Side BrokenSide { get; }
}
