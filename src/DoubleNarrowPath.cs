/// <summary>
/// Two narrow lanes side by side; both lanes' tiles are in Tiles and go back with the path.
/// </summary>
public class DoubleNarrowPath : Path, IReturnable, IDoubleNarrowPath
{
    public void AddLeftTile(Tile pTile)
    {
        AddTile(pTile);
    }

    public void AddRightTile(Tile pTile)
    {
        AddTile(pTile);
    }
}
