namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// Each value is its own bit, from 1&lt;&lt;1 to 1&lt;&lt;9, so values can be combined as
    /// flags; bit 0 is unused.
    /// </summary>
    public enum ItemUnlockType
    {
		/// <summary>
		/// 有金币购买的类型
		/// </summary>
		Money = 1 << 1, 
		
		/// <summary>
		/// 使用虚拟货币购买的类型
		/// </summary>
		VirtualMoney = 1 << 2, 
		
		/// <summary>
		/// 通过抽奖获得的类型
		/// </summary>
		Lottery = 1 << 3,

        /// <summary>
        /// 其他
        /// </summary>
        Other = 1 << 4,

        /// <summary>
        /// Unlocked through Facebook.
        /// </summary>
        Facebook = 1 << 5,

        /// <summary>
        /// Unlocked through Twitter.
        /// </summary>
        Twitter = 1 << 6,

        /// <summary>
        /// A random item.
        /// </summary>
        RandomItem = 1 << 7,

        /// <summary>
        /// Unlocked through Instagram.
        /// </summary>
        Instagram = 1 << 8,

        /// <summary>
        /// Unlocked by a medal.
        /// </summary>
        Medal = 1 << 9
    }
}
