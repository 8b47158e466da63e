using UnityEngine;

/// <summary>
/// 某段Path的设置，例如提升速度或限制速度
/// </summary>
[System.Serializable]
public struct PathSettings
{
	/// <summary>
	/// Tilt of the whole road surface around the X axis.
	/// </summary>
	public float m_RoatationX; //路面整体倾斜度
	/// <summary>
	/// Hero speed used while on this section.
	/// </summary>
	public float m_HeroSpeed; //小鸟的速度
}
