namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// A ball that starts locked and keeps its unlock in TridShopItem's stored flag (Money, Lottery, Medal balls).
    /// </summary>
    public class LockableTridShopItem : TridShopItem
    {
    }
}
