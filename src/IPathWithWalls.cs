using System.Collections.Generic;

/// <summary>
/// Repeats IReturnable and IPath, which adds nothing but makes the wall contract plain where the
/// interface is used alone.
/// </summary>
public interface IPathWithWalls : IReturnable, IPath
{
	/// <summary>
	/// 墙体列表
	/// </summary>
	List<Obstacle> Walls { get; }

	/// <summary>
	/// 将一道来往的墙添加至该路径上
	/// </summary>
	void AddWall(Obstacle pWall);

	/// <summary>
	/// 播放Wall动画
	/// </summary>
	void PlayWallAnimation();

	/// <summary>
	/// Wall动画激活状态
	/// </summary>
	bool AnimationEnabled { get; set; }
}
