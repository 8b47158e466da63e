/// <summary>
/// 接口：有些Object可以成为Disable的类型的Object，例如Speedups, Hurdles.
/// </summary>
public interface IObjCanBeDisabled
{
	/// <summary>
	/// 可能开启
	/// </summary>
	void EnableObj();

	/// <summary>
	/// 可能禁止
	/// </summary>
	void DisableObj();

	/// <summary>
	/// 判断是否开启
	/// </summary>
	bool IsEnabled { get; set; }
}
