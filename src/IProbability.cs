/// <summary>
/// 代表机率接口
/// 每个Path都有一定的机率出现，Probability用于实现机率
/// </summary>
public interface IProbability
{
	/// <summary>
	/// 机率
	/// </summary>
	float Probability { get; }
}
