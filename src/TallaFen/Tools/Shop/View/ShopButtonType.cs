namespace TallaFen.Tools.Shop.View
{
    /// <summary>
    /// 购买界面及抽奖界面相关的按钮枚举
    /// </summary>
	public enum ShopButtonType
	{
		//购买界面相关
		Purchase_Confirm    = 101, //确认按钮，包括按钮的状态转换，stars index增减变化的音效
		/// <summary>
		/// Purchase buttons are in the 100s and lottery buttons in the 200s.
		/// </summary>
		Purchase_Cancel     = 102, //取消按钮，包括按钮的状态转换，stars index增减变化的音效

		//抽奖界面相关
		Lottery_Confirm = 201, // 确认按钮，播放按钮状态音效，关闭界面，播放转盘动画和音效
		/// <summary>
		/// Plays a share animation and stays open.
		/// </summary>
		Lottery_Share   = 202, // 分享按钮，播放按钮状态音效，播放分享动画
		/// <summary>
		/// Closes the window without the spin.
		/// </summary>
		Lottery_Cancel  = 203, // 取消按钮 播反按钮状态音效，关闭界面
	}
}
