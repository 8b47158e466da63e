/// <summary>
/// 模板数据接口
/// </summary>
public interface ITemplateData<T>
{
	/// <summary>
	/// 创建新的模板数据实例
	/// </summary>
	T CreateNewData();
}
