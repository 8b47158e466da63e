/// <summary>
/// 浅拷贝
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IShallowCloneable<T>
{
	/// <summary>
	/// Returns a new instance whose fields are shared with this one, so changes to a reference
	/// field show in both.
	/// </summary>
	T ShallowClone();
}
