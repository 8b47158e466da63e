using UnityEngine;

/// <summary>
/// 拥有自己的外观表现的模块的接口
/// </summary>
public interface IVisualModule
{
	/// <summary>
	/// 锁最对应的Renderer
	/// </summary>
	Renderer Renderer { get; }
}
