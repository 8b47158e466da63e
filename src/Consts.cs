/// <summary>
/// Global flags.
/// </summary>
public static class Consts
{
    public static bool ITEM_ENABLED;
}
