/// <summary>
/// 游戏数据生成器接口
/// </summary>
public interface ISpawner
{
	/// <summary>
	/// Builds the objects once, before Begin is first called.
	/// </summary>
	void CreateObjects();
	/// <summary>
	/// Restores the spawner to its state before Begin, for example between rounds.
	/// </summary>
	void Reset();
	/// <summary>
	/// Starts spawning.
	/// </summary>
	void Begin();
	/// <summary>
	/// Stops spawning without clearing what was created.
	/// </summary>
	void Stop();
}
