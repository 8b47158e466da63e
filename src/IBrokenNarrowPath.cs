using UnityEngine;

/// <summary>
/// Two narrow lanes, one broken off early.
/// </summary>
public interface IBrokenNarrowPath : IDoubleNarrowPath
{
	/// <summary>
	/// The "Edge" trigger put past the end of the broken lane.
	/// </summary>
	Collider BrokenPathCollider { get; }
}
