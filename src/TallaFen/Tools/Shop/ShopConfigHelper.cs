/*
 * Saves shop state to XML under persistent data. The root Items element carries SelectedItem and
 * ADS attributes, and there is one Item element with Name and Price per shop item. Flags are not
 * stored as booleans. Each is a random integer whose parity carries the value (even means true),
 * DES-encrypted into the attribute. SaveConfig moves the current file to LastShop.xml, writes
 * TempShop.xml and renames it to Shop.xml. LoadConfig reads Shop.xml, or TempShop.xml if that is
 * missing, sets the shop's selected item and no-ads flag, and returns a map from item name to
 * activated state.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

using TallaFen.Tools.Shop.Cryptography;

namespace TallaFen.Tools.Shop
{
    public class ShopConfigHelper : MonoBehaviour
    {
        private const string NODE_ROOT = "Items";
        private const string TAG_SELECTED_ITEM_NAME = "SelectedItem";
        private const string TAG_ADS = "ADS";

        private const string NODE_ITEM = "Item";
        private const string TAG_ITEM_NAME = "Name";
        private const string TAG_ITEM_PRICE = "Price";


        /// <summary>
        /// These paths are relative to Application.persistentDataPath, not the project's Resources
        /// folder.
        /// </summary>
        private const string CONFIG_DIRECTORY = "Resources/Data";
        private const string CONFIG_FILE = "Shop.xml";
        private const string LAST_CONFIG_FILE = "LastShop.xml";
        private const string TEMP_CONFIG_FILE = "TempShop.xml";

        private const string CONFIG_PATH = CONFIG_DIRECTORY + "/" + CONFIG_FILE;
        private const string LAST_CONFIG_PATH = CONFIG_DIRECTORY + "/" + LAST_CONFIG_FILE;
        private const string TEMP_CONFIG_PATH = CONFIG_DIRECTORY + "/" + TEMP_CONFIG_FILE;
     
        //--------------------------------------------------------------------------------
        // Save/Load Shop Config
        public static void SaveConfig(IEnumerable<IShopItem> pItems)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement xmlRoot = xmlDoc.CreateElement(NODE_ROOT);
                xmlDoc.AppendChild(xmlRoot);

                XmlAttributeCollection xmlRootAttributes = xmlRoot.Attributes;

                XmlAttribute xmlRootAttribute = xmlDoc.CreateAttribute(TAG_SELECTED_ITEM_NAME);
                // An empty string is written when nothing is selected, and LoadConfig then passes
                // it to Shop.Inst.GetItem.
                xmlRootAttribute.Value =
                    Shop.Inst.SelectedItem == null ? string.Empty : Shop.Inst.SelectedItem.Name;
                xmlRootAttributes.Append(xmlRootAttribute);

                xmlRootAttribute = xmlDoc.CreateAttribute(TAG_ADS);
                xmlRootAttribute.Value = GetAdsPriceString();
                xmlRootAttributes.Append(xmlRootAttribute);

                // Items are written in enumeration order, and when two share a name, LoadConfig
                // keeps the first.
                foreach (IShopItem item in pItems)
                {
                    XmlElement xmlItem = xmlDoc.CreateElement(NODE_ITEM);
                    xmlRoot.AppendChild(xmlItem);

                    XmlAttributeCollection xmlAttributes = xmlItem.Attributes;
                    XmlAttribute xmlAttribute;

                    xmlAttribute = xmlDoc.CreateAttribute(TAG_ITEM_NAME);
                    xmlAttribute.Value = item.Name;
                    xmlAttributes.Append(xmlAttribute);

                    xmlAttribute = xmlDoc.CreateAttribute(TAG_ITEM_PRICE);
                    xmlAttribute.Value = GetItemPriceString(item);
                    xmlAttributes.Append(xmlAttribute);
                }

                string directory = GetConfigFileDirectory();
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Shop.xml has to be gone before the move, because File.Move throws when the
                // destination already exists.
                BackupsShopConfig();

                // Writing to a temp file first means an interrupted save leaves either the temp
                // file or the backup on disk.
                xmlDoc.Save(ShopConfigHelper.GetTempConfigFilePath());
                File.Move(ShopConfigHelper.GetTempConfigFilePath(), ShopConfigHelper.GetConfigFilePath());
            }
            catch (Exception ex)
            {
                // Any failure is logged here and the caller gets no signal.
                Debug.LogError("Saving Shop Config:" + ex.Message);
            }
        }

        /// <summary>
        /// Returns a Item-ItemActivated Collection
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, bool> LoadConfig()
        {
            // Missing files, a missing root or a parse error all lead to an empty map, possibly
            // after the shop's selected item or ads flag has already been set.
            Dictionary<string, bool> itemsActivated = new Dictionary<string, bool>();

            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                string path = GetConfigFilePath();

                // Shop.xml is absent between BackupsShopConfig and the move in SaveConfig, so the
                // temp file is tried next.
                if (!File.Exists(path))
                    path = GetTempConfigFilePath();

                if (!File.Exists(path))
                    throw new Exception("shop config file not exists");
                
                xmlDoc.Load(path);

                XmlNode xmlRoot = xmlDoc.SelectSingleNode(NODE_ROOT);
                if (xmlRoot == null)
                    return itemsActivated;

                XmlElement xmlRootElement = xmlRoot as XmlElement;

                // Selecting Item
                if (xmlRootElement.HasAttribute(TAG_SELECTED_ITEM_NAME))
                {
                    Shop.Inst.SelectedItem =
                        Shop.Inst.GetItem(xmlRootElement.Attributes[TAG_SELECTED_ITEM_NAME].Value);
                }
                //Ads state
                if (xmlRootElement.HasAttribute(TAG_ADS))
                {
                    // The ADS attribute is decoded with the same parity rule as item prices.
                    Shop.Inst.IsNoAds =
                        GetPrice(xmlRootElement.Attributes[TAG_ADS].Value);
                }

                // Setting Item States
                XmlNodeList xmlItems = xmlRoot.SelectNodes(NODE_ITEM);
                if (xmlItems == null || xmlItems.Count == 0)
                    return itemsActivated;

                

                // Entries without a Name or Price attribute are skipped, and a repeated name keeps
                // its first value.
                foreach(var it in xmlItems)
                {
                    var itemElement = it as XmlElement;

                    if(itemElement != null)
                    {
                        string itemName;
                        if (itemElement.HasAttribute(TAG_ITEM_NAME))
                            itemName = itemElement.Attributes[TAG_ITEM_NAME].Value;
                        else continue;

                        bool activated;
                        if (itemElement.HasAttribute(TAG_ITEM_PRICE))
                            activated = GetPrice(itemElement.Attributes[TAG_ITEM_PRICE].Value);
                        else continue;

                        if (!itemsActivated.ContainsKey(itemName))
                            itemsActivated.Add(itemName, activated);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("Loading Shop Config File:" + ex.Message);

                return itemsActivated;
            }

            return itemsActivated;
        }


        #region File Path

        //--------------------------------------------------------------------------------
        // File Path
        internal static string GetConfigFilePath()
        {
            return Application.persistentDataPath + "/" + CONFIG_PATH;
        }
        /// <summary>
        /// Returns Shop.xml if present, otherwise the LastShop.xml backup, otherwise null.
        /// </summary>
        public static string GetConfigFilePathIfExists()
        {
            if (File.Exists(GetConfigFilePath()))
            {
                return Application.persistentDataPath + "/" + CONFIG_PATH;
            }
            else if (File.Exists(GetLastConfigFilePath())) {
                return Application.persistentDataPath + "/" + LAST_CONFIG_PATH;
            }
            return null;
        }

        internal static string GetTempConfigFilePath()
        {
            return Application.persistentDataPath + "/" + TEMP_CONFIG_PATH;
        }

        internal static string GetLastConfigFilePath()
        {
            return Application.persistentDataPath + "/" + LAST_CONFIG_PATH;
        }

        /// <summary>
        /// Copies the current file over any older backup and then deletes it. A failure is only
        /// logged, and SaveConfig carries on.
        /// </summary>
        private static void BackupsShopConfig()
        {
            if (File.Exists(GetConfigFilePath()))
            {
                try
                {
                    File.Copy(GetConfigFilePath(), GetLastConfigFilePath(), true);
                    File.Delete(GetConfigFilePath());
                }
                catch (Exception ex)
                {
                    Debug.LogError("Backups Shop Config:" + ex.Message);
                }
            }
        }

        private static string GetConfigFileDirectory()
        {
            return Application.persistentDataPath + "/" + CONFIG_DIRECTORY;
        }

        #endregion

        //--------------------------------------------------------------------------------
        //Shop price encrypt Functions

        static string GetItemPriceString(IShopItem pItem)
        {
            // Range excludes Int32.MaxValue, so the largest value is 2147483646 and the increment
            // below reaches at most Int32.MaxValue without overflowing.
            int rand = UnityEngine.Random.Range(0, Int32.MaxValue);

            // Example: an activated item that draws 41 stores 42, and an inactive item that draws
            // 42 stores 43.
            if (pItem.IsActivated)
            {
                if (rand % 2 != 0)
                    rand++;
            }
            else
            {
                if (rand % 2 == 0)
                    rand++;
            }

            string encrypt = DES.DESEncrypt(rand.ToString());
            return encrypt;
        }

        static Boolean GetPrice(string pEncryptedPrice)
        {
            if (string.IsNullOrEmpty(pEncryptedPrice))
                return false;

            // Starts odd, so text that does not convert to an int reads as false.
            int rand = 1;
            string decrypt = DES.DESDecrypt(pEncryptedPrice);

            try
            {
                rand = Convert.ToInt32(decrypt);
            }
            catch
            {

            }

            // For example, a decrypted "42" gives true and "43" gives false.
            return rand % 2 == 0;
        }

        static string GetAdsPriceString()
        {
            // Uses the same parity encoding as GetItemPriceString, with Shop.Inst.IsNoAds as the
            // flag.
            int rand = UnityEngine.Random.Range(0, Int32.MaxValue);

            if (Shop.Inst.IsNoAds)
            {
                if (rand % 2 != 0)
                    rand++;
            }
            else
            {
                if (rand % 2 == 0)
                    rand++;
            }

            string encrypt = DES.DESEncrypt(rand.ToString());
            return encrypt;
        }
    }
}
