/*
 * A pooled path with walls, plus a bonus flag and a bonus coin transform.
 */
using UnityEngine;

public interface IRampPath : IReturnable, IPath, IPathWithWalls
{
	bool IsBonus { get; set; }

	/// <summary>
	/// Ramp奖励节点的奖励金币
	/// </summary>
	Transform BonusCoinTrans { get; set; }
}
