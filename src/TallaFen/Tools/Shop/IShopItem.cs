using System;
using UnityEngine;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// 在Shop内部的商品的接口，包含商品的逻辑及视图部分
    /// </summary>
    public interface IShopItem
    {
        /// <summary>
        /// Raised when the item becomes activated, with the item itself as the argument.
        /// </summary>
        event Action<IShopItem> ItemActivated;

        /// <summary>
        /// 有商品被激活的话，IsActivated会为True. 在下面两种情况下，商品将会变成IsActivated态：
        /// 1.如果是虚拟媒体类型（UnlockType = VirtualMoney）的商品，即使点击它没有足够的货币购买，依然会让他处于IsActivated态.
        /// 2.非虚拟媒体类型商品的购买且成功购买的过程
        /// </summary>
        bool IsActivated { get; set; }

        /// <summary>
        /// 商品的宽度
        /// </summary>
        float Width { get; }

        /// <summary>
        /// 商品的价格字符串
        /// </summary>
        string Price { get; set; }

        /// <summary>
        /// Numeric value of the price, kept beside the display string in Price.
        /// </summary>
        float PriceAmount { get; set; }

        /// <summary>
        /// 购买商品的货币类型.
        /// </summary>
        string PriceUnit { get; set; }

        /// <summary>
        /// 商品的唯一标志
        /// </summary>
        string ID { get; }

        /// <summary>
        /// 商品模板的名字，一般用来获取对应Type的资源
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 商品模板的显示字符串
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// Description text that can be set.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// 商品模板的购买类型
        /// </summary>
        ItemUnlockType UnlockType { get; set; }

        /// <summary>
        /// 商品模板的Transform
        /// </summary>
        Transform Trans { get; }

        /// <summary>
        /// Shop界面激活时，会调用此函数，让商品开始运行自己的本地动画
        /// </summary>
        void StartIdleAnimation();

        /// <summary>
        /// Shop界面失活时，会调用此函数，让商品停止运行自己的本地动画
        /// </summary>
        void StopIdleAnimation();

        /// <summary>
        /// Plays this item's sound.
        /// </summary>
        void PlayAudio();
    }
}
