/*
 * Shows the lottery result panel. Show activates a random locked item of the Lottery unlock type,
 * or, when the shop gives null, just shows any random shop item without activating it. It then
 * fills in the name and description texts. Each button reports its click and the item to
 * Shop.Inst; confirm also selects the item, confirm and cancel hide the panel and close the shop,
 * and share leaves the panel open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TallaFen.Tools.Shop.View
{
    /// <summary>
    /// The lottery panel: unlocks one random locked Lottery item and shows it.
    /// </summary>
    public class LotteryView : MonoBehaviour
    {
        public GameObject m_Panel;
        public Text m_NameText;
        public Text m_DescriptionText;

        private IShopItem mItem;

        internal void Show()
        {
            IShopItem[] locked = Shop.Inst.GetItem(ItemUnlockType.Lottery, false);
            if (locked != null)
            {
                // The integer form of Random.Range excludes its upper bound, so the index runs
                // from 0 to Length - 1.
                mItem = locked[Random.Range(0, locked.Length)];
                mItem.IsActivated = true;
            }
            else
            {
                mItem = Shop.Inst.GetRandomItem();
            }
            m_Panel.SetActive(true);
            m_NameText.text = mItem.DisplayName;
            m_DescriptionText.text = mItem.Description;
        }

        public void ConfirmBtn_OnClick()
        {
            Shop.Inst.OnButtonClicked(ShopButtonType.Lottery_Confirm, mItem);
            Shop.Inst.Select(mItem);
            Close();
        }

        public void ShareBtn_OnClick()
        {
            Shop.Inst.OnButtonClicked(ShopButtonType.Lottery_Share, mItem);
            ShopScreenShotUtil.Shot();
            TallaFen.Tools.IAP.IxlatorIAPSDK.shareApp("I won " + mItem.DisplayName + " in " + Shop.Inst.AppName + "!",
                ShopScreenShotUtil.GetPicturePath(), Shop.Inst.AppName, Shop.Inst.AppID);
        }

        public void CancelBtn_OnClick()
        {
            Shop.Inst.OnButtonClicked(ShopButtonType.Lottery_Cancel, mItem);
            Close();
        }

        private void Close()
        {
            m_Panel.SetActive(false);
            Shop.Inst.Close();
        }
    }
}
