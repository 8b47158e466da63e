/// <summary>
/// 路的类型
/// </summary>
public enum RoadType
{
	/// <summary>
	/// 普通的
	/// </summary>
    Normal	=   1 << 1, 
	
    /// <summary>
	/// 等宽被缩小的
	/// </summary>
    Narrow  =   1 << 2, 

	/// <summary>
	/// 坡度
	/// </summary>
    Ramp    =   1 << 3, 

	/// <summary>
	/// 窄道变宽的类型
	/// </summary>
    DoubleNarrow = 1 << 4,

	/// <summary>
	/// 破碎的等宽被缩小的的类型
	/// </summary>
    BrokenNarrow = 1 << 5
}
