/*
 * The skin shop connects its item components, its purchase and lottery views, the saved shop
 * config and the purchase SDK. Awake sets the static Inst, and Init then gathers the items,
 * applies saved activation flags, subscribes to each item's activation and asks the SDK for
 * prices. The SDK answers through PurchaseReturned and PriceReturned, which update the items or
 * the no-ads state. Views call the internal methods, which raise the public events for the game.
 * Items stays null until Init, so any lookup before it throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop.View;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// The skin shop. Its items are the IShopItem components of its children.
    /// </summary>
    public class Shop : MonoBehaviour
    {
        /// <summary>
        /// Signature of purchaseReturned; this class passes empty strings for receipt and
        /// signature.
        /// </summary>
        public delegate void PuchaseDelegate(string productId, bool success, string currency, string receipt, string signature);

        public string m_AppID;
        public string m_AppName;
        public string m_NoAdsProductID;
        public AudioSource m_AudioSource;
        public PurchaseView m_PurchaseView;
        public LotteryView m_LotteryView;

        public event Action closed;
        public event Action<IShopItem> itemSelected;
        public event Action<IShopItem> itemActivated;
        public event Action<bool> noAdsReturned;
        public event Action<Dictionary<string, object>> buttonClicked;
        public event PuchaseDelegate purchaseReturned;

        private bool mIsSoundOn = true;

        /// <summary>
        /// Set in Awake, so it points at the last shop that woke.
        /// </summary>
        public static Shop Inst { get; private set; }

        internal IShopItem[] Items { get; private set; }

        public IShopItem SelectedItem { get; set; }
        public bool IsNoAds { get; set; }
        public bool IsSoundOn
        {
            get { return mIsSoundOn; }
            set { mIsSoundOn = value; }
        }
        public float NoadsPriceAmount { get; private set; }
        public string NoadsPriceUnit { get; private set; }
        public string AppID { get { return m_AppID; } }
        public string AppName { get { return m_AppName; } }

        private void Awake()
        {
            Inst = this;
        }

        public void Init()
        {
            // True includes items on inactive children.
            Items = GetComponentsInChildren<IShopItem>(true);
            Dictionary<string, bool> activated = ShopConfigHelper.LoadConfig();
            foreach (IShopItem item in Items)
            {
                bool isActivated;
                // An item with no saved entry keeps the IsActivated it already had.
                if (activated.TryGetValue(item.Name, out isActivated))
                    item.IsActivated = isActivated;
                // Each call to Init adds this handler again.
                item.ItemActivated += Item_Activated;
                // Only items unlocked with money ask for a price.
                if (item.UnlockType == ItemUnlockType.Money)
                    IxlatorIAPSDK.getProductPrice(item.ID, PriceReturned);
            }
            // The no-ads product's answer is recognised in PriceReturned by matching no item ID.
            IxlatorIAPSDK.getProductPrice(m_NoAdsProductID, PriceReturned);
        }

        public IShopItem GetItem(string pName)
        {
            foreach (IShopItem item in Items)
            {
                // The first item with that name wins; null when none matches.
                if (item.Name == pName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The items of that unlock type and state, or null when there is none.
        /// </summary>
        public IShopItem[] GetItem(ItemUnlockType pType, bool pActivated)
        {
            List<IShopItem> items = new List<IShopItem>();
            foreach (IShopItem item in Items)
            {
                if (item.UnlockType == pType && item.IsActivated == pActivated)
                {
                    items.Add(item);
                }
            }
            // Callers get null, not an empty array, when nothing matches.
            return items.Count == 0 ? null : items.ToArray();
        }

        public IShopItem GetItemByID(string pID)
        {
            foreach (IShopItem item in Items)
            {
                if (item.ID == pID)
                {
                    return item;
                }
            }
            return null;
        }

        public IShopItem GetRandomItem()
        {
            List<IShopItem> items = new List<IShopItem>();
            foreach (IShopItem item in Items)
            {
                // Picks only among activated items and never one of the RandomItem unlock type.
                if (item.IsActivated && item.UnlockType != ItemUnlockType.RandomItem)
                {
                    items.Add(item);
                }
            }
            // The int overload of Random.Range excludes its upper bound, so the index runs 0 to
            // Count - 1.
            return items.Count == 0 ? null : items[UnityEngine.Random.Range(0, items.Count)];
        }

        public void NoAds()
        {
            IxlatorIAPSDK.purchase(m_NoAdsProductID, PurchaseReturned);
        }

        public void PlayAudio(AudioClip pClip)
        {
            // Plays nothing when sound is off or the clip is null; otherwise it replaces whatever
            // the source was playing.
            if (IsSoundOn && pClip != null)
            {
                m_AudioSource.clip = pClip;
                m_AudioSource.Play();
            }
        }

        public void SaveConfig()
        {
            ShopConfigHelper.SaveConfig(Items);
        }

        public void ShowPurchaseUI(IShopItem pItem)
        {
            m_PurchaseView.Show(pItem);
        }

        public void ShowLotteryUI()
        {
            m_LotteryView.Show();
        }

        //--------------------------------------------------------------------------------
        // For the views

        internal void Purchase(IShopItem pItem)
        {
            IxlatorIAPSDK.purchase(pItem.ID, PurchaseReturned);
        }

        internal void Select(IShopItem pItem)
        {
            SelectedItem = pItem;
            if (itemSelected != null)
                itemSelected(pItem);
        }

        internal void Close()
        {
            if (closed != null)
                closed();
        }

        internal void OnButtonClicked(ShopButtonType pType, IShopItem pItem)
        {
            if (buttonClicked != null)
                buttonClicked(new Dictionary<string, object> { { "ButtonType", (int)pType }, { "Item", pItem } });
        }

        //--------------------------------------------------------------------------------
        // SDK answers

        private void PurchaseReturned(string pProductID, int pSuccess)
        {
            // Any non-zero code counts as success.
            bool success = pSuccess != 0;
            IShopItem item = GetItemByID(pProductID);
            if (purchaseReturned != null)
                purchaseReturned(pProductID, success, item == null ? NoadsPriceUnit : item.PriceUnit, string.Empty, string.Empty);

            // Any product ID that matches no item is handled as the no-ads purchase; it is not
            // compared with m_NoAdsProductID.
            if (item == null)
            {
                if (success)
                {
                    IsNoAds = true;
                    SaveConfig();
                }
                if (noAdsReturned != null)
                    noAdsReturned(success);
            }
            else if (success)
            {
                item.IsActivated = true;
                // Redraws the purchase view so the bought item shows as unlocked.
                m_PurchaseView.Refresh();
            }
        }

        private void PriceReturned(string pProductID, string pCurrency, string pPrice, int pSuccess)
        {
            // A failed query leaves earlier prices as they were.
            if (pSuccess == 0)
                return;
            float amount;
            // The parse result is ignored: "0,99" fails under the invariant culture, so the amount
            // is 0 while the raw text still goes to item.Price.
            float.TryParse(pPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out amount);
            IShopItem item = GetItemByID(pProductID);
            // An unknown ID is taken as the no-ads product, as in PurchaseReturned.
            if (item == null)
            {
                NoadsPriceUnit = pCurrency;
                NoadsPriceAmount = amount;
                return;
            }
            item.Price = pPrice;
            item.PriceUnit = pCurrency;
            item.PriceAmount = amount;
        }

        private void Item_Activated(IShopItem pItem)
        {
            // Saves before raising itemActivated, so listeners see the new state already saved.
            SaveConfig();
            if (itemActivated != null)
                itemActivated(pItem);
        }
    }
}
