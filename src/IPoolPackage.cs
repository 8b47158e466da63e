using UnityEngine;

/// <summary>
/// A pool of instances of T; Count covers both used and idle objects, and CountInUsing counts only
/// the used ones.
/// </summary>
public interface IPoolPackage<T>
{
	/// <summary>
	/// 对池子进行初始化
	/// </summary>
	void Create(int pCount, T pTemplate);

	/// <summary>
	/// 对外回收物件实例
	/// </summary>
	void Recycle(T pObject);

	/// <summary>
	/// 让Package安全地进行清理
	/// </summary>
	void Clear();

	/// <summary>
	/// 从池子里获取一个新的实例
	/// </summary>
	T GetNewObject();

	/// <summary>
	/// 获取所有处于使用中的Object
	/// </summary>
	T[] GetUsedObjects();

	/// <summary>
	/// 获取所有空闲的Object
	/// </summary>
	T[] GetUnUsedObjects();

	/// <summary>
	/// 获取池子容器内的所有实例
	/// </summary>
	T[] GetAllObjects();

	/// <summary>
	/// 池子中的所有对象的数量
	/// </summary>
	int Count { get; }

	/// <summary>
	/// 正使用中的Obejct的数量
	/// </summary>
	int CountInUsing { get; }
}
