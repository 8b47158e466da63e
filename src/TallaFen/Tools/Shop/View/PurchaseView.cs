/*
 * Browses Shop.Inst.Items one entry at a time, keeping only an index. Only the current item plays
 * its idle spin, which is stopped before the index moves and again on close. Confirm selects an
 * owned item and closes, starts a purchase for an unowned Money item, and otherwise only reports
 * the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TallaFen.Tools.Shop.View
{
    /// <summary>
    /// The purchase panel: one item at a time, its name, description and price (or that it is owned).
    /// </summary>
    public class PurchaseView : MonoBehaviour
    {
        public GameObject m_Panel;
        public Text m_NameText;
        public Text m_DescriptionText;
        public Text m_PriceText;

        private int mIndex;

        private IShopItem Item { get { return Shop.Inst.Items[mIndex]; } }

        internal void Show(IShopItem pItem)
        {
            // An item that is not in Items gives IndexOf -1, so the view falls back to the first
            // entry.
            mIndex = Math.Max(0, Array.IndexOf(Shop.Inst.Items, pItem));
            m_Panel.SetActive(true);
            Item.StartIdleAnimation();
            Refresh();
        }

        internal void Refresh()
        {
            IShopItem item = Item;
            m_NameText.text = string.IsNullOrEmpty(item.DisplayName) ? item.Name : item.DisplayName;
            m_DescriptionText.text = item.Description;
            // Ownership is checked before price; a Money item shows the unit followed by the
            // price, for example "$" and "0.99" give "$0.99", and any other unlock type shows its
            // enum name.
            if (item.IsActivated)
                m_PriceText.text = "Owned";
            else if (item.UnlockType == ItemUnlockType.Money)
                m_PriceText.text = item.PriceUnit + item.Price;
            else
                m_PriceText.text = item.UnlockType.ToString();
        }

        public void PreviousBtn_OnClick() { Step(-1); }

        public void NextBtn_OnClick() { Step(1); }

        public void ConfirmBtn_OnClick()
        {
            IShopItem item = Item;
            Shop.Inst.OnButtonClicked(ShopButtonType.Purchase_Confirm, item);
            if (item.IsActivated)
            {
                Shop.Inst.Select(item);
                Close();
            }
            else if (item.UnlockType == ItemUnlockType.Money)
            {
                Shop.Inst.Purchase(item);
            }
        }

        public void CancelBtn_OnClick()
        {
            Shop.Inst.OnButtonClicked(ShopButtonType.Purchase_Cancel, Item);
            Close();
        }

        private void Step(int pStep)
        {
            int count = Shop.Inst.Items.Length;
            Item.StopIdleAnimation();
            // Adding count keeps the sum non-negative before the modulo: with 5 items, stepping
            // back from index 0 gives (0 - 1 + 5) % 5 = 4, and stepping forward from 4 gives 0.
            mIndex = (mIndex + pStep + count) % count;
            Item.StartIdleAnimation();
            Refresh();
        }

        private void Close()
        {
            Item.StopIdleAnimation();
            m_Panel.SetActive(false);
            Shop.Inst.Close();
        }
    }
}
