/// <summary>
/// A pooled "Edge" trigger sized by its MeshFilter; EdgeSpawner moves it beside a road and
/// stretches it along the road's length.
/// </summary>
public class EdgeCollider : ReturnableObject
{
}
