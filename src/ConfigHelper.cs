/*
 * Saves and loads player progress as an XML document whose Config root has one child element per
 * value. SaveConfig reads GameData.Inst, AudioMgr.Inst and GameMgr.Inst, and LoadConfig writes the
 * same elements back into them, so all three must exist before either call. Star flags go through
 * FlagsToString and come back through StringToFlags, which fills lists GameData already holds
 * rather than making new ones. Both methods catch every exception and only log it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Keeps the player's progress and settings in Config.xml under Application.persistentDataPath.
/// Star flags are written as one group of four 0/1 digits per level, separated by spaces.
/// </summary>
public static class ConfigHelper
{
    private const string CONFIG_FILE = "Config.xml";
    private const string NODE_ROOT = "Config";

    private static string ConfigFilePath
    {
        // Built on each access, so it follows persistentDataPath at call time.
        get { return Application.persistentDataPath + "/" + CONFIG_FILE; }
    }

    public static void SaveConfig()
    {
        try
        {
            GameData data = GameData.Inst;
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement xmlRoot = xmlDoc.CreateElement(NODE_ROOT);
            xmlDoc.AppendChild(xmlRoot);

            Add(xmlRoot, "BestScore", data.BestScore.ToString());
            Add(xmlRoot, "LastScore", data.LastScore.ToString());
            Add(xmlRoot, "Coins", data.Coins.ToString());
            Add(xmlRoot, "BestDistance", data.BestDistance.ToString());
            Add(xmlRoot, "RoundCount", data.RoundCount.ToString());
            Add(xmlRoot, "RoundCountSinceInstalled", data.RoundCountSinceInstalled.ToString());
            Add(xmlRoot, "LevelRoundWhether", data.LevelRoundWhether.ToString());
            Add(xmlRoot, "IsRampPathPlayed", data.IsRampPathPlayed.ToString());
            Add(xmlRoot, "IsAudioOn", AudioMgr.Inst.IsAudioOn.ToString());
            // The "o" round-trip format with the invariant culture pairs with the RoundtripKind
            // parse in LoadConfig, so the DateTime keeps its Kind across a save.
            Add(xmlRoot, "ChallengeTime", GameMgr.Inst.timeLast.ToString("o", CultureInfo.InvariantCulture));
            // A null list writes no element; on load Get then returns null and that list is
            // skipped.
            if (data.Stars != null)
                Add(xmlRoot, "Stars", FlagsToString(data.Stars));
            if (data.ChallengeStars != null)
                Add(xmlRoot, "ChallengeStars", FlagsToString(data.ChallengeStars));
            if (data.LevelChallengeNum != null)
                Add(xmlRoot, "LevelChallengeNum", string.Join(" ", data.LevelChallengeNum));

            // Does nothing when the folder exists; without it Save could fail where the folder is
            // missing.
            Directory.CreateDirectory(Application.persistentDataPath);
            xmlDoc.Save(ConfigFilePath);
        }
        catch (Exception ex)
        {
            Debug.LogError("Saving Config:" + ex.Message);
        }
    }

    public static void LoadConfig()
    {
        // With no file yet, every field keeps its current value.
        if (!File.Exists(ConfigFilePath))
            return;

        try
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(ConfigFilePath);
            XmlNode xmlRoot = xmlDoc.SelectSingleNode(NODE_ROOT);
            GameData data = GameData.Inst;

            // Fields load in this order; a missing element gives int.Parse(null), which throws, so
            // fields before it stay loaded and the rest keep their old values.
            data.BestScore = int.Parse(Get(xmlRoot, "BestScore"));
            data.LastScore = int.Parse(Get(xmlRoot, "LastScore"));
            data.Coins = int.Parse(Get(xmlRoot, "Coins"));
            data.BestDistance = int.Parse(Get(xmlRoot, "BestDistance"));
            data.RoundCount = int.Parse(Get(xmlRoot, "RoundCount"));
            data.RoundCountSinceInstalled = int.Parse(Get(xmlRoot, "RoundCountSinceInstalled"));
            data.LevelRoundWhether = bool.Parse(Get(xmlRoot, "LevelRoundWhether"));
            data.IsRampPathPlayed = bool.Parse(Get(xmlRoot, "IsRampPathPlayed"));
            AudioMgr.Inst.IsAudioOn = bool.Parse(Get(xmlRoot, "IsAudioOn"));
            GameMgr.Inst.timeLast = DateTime.Parse(Get(xmlRoot, "ChallengeTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            // Fills data.Stars in place; a null list is left alone.
            StringToFlags(Get(xmlRoot, "Stars"), data.Stars);
            StringToFlags(Get(xmlRoot, "ChallengeStars"), data.ChallengeStars);
            string challengeNum = Get(xmlRoot, "LevelChallengeNum");
            if (challengeNum != null)
                data.LevelChallengeNum = Array.ConvertAll(challengeNum.Split(' '), int.Parse);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("Loading Config:" + ex.Message);
        }
    }

    private static void Add(XmlElement pParent, string pName, string pValue)
    {
        XmlElement xmlElement = pParent.OwnerDocument.CreateElement(pName);
        xmlElement.InnerText = pValue;
        pParent.AppendChild(xmlElement);
    }

    private static string Get(XmlNode pParent, string pName)
    {
        XmlNode xmlNode = pParent.SelectSingleNode(pName);
        // A missing element gives null rather than an empty string.
        return xmlNode == null ? null : xmlNode.InnerText;
    }

    /// <summary>
    /// Two levels {true,false,true,false} and {false,false,false,false} give "1010 0000".
    /// </summary>
    private static string FlagsToString(List<bool[]> pFlags)
    {
        string[] groups = new string[pFlags.Count];
        for (int i = 0; i < pFlags.Count; i++)
        {
            char[] digits = new char[pFlags[i].Length];
            for (int j = 0; j < digits.Length; j++)
                digits[j] = pFlags[i][j] ? '1' : '0';
            groups[i] = new string(digits);
        }
        return string.Join(" ", groups);
    }

    // 只填已有的条目，列表大小由CSV决定
    private static void StringToFlags(string pText, List<bool[]> pFlags)
    {
        if (pText == null || pFlags == null)
            return;
        // Only where text and list overlap is anything set: extra groups or digits are ignored,
        // short ones leave the remaining flags as they were, and any character but '1' reads as
        // false.
        string[] groups = pText.Split(' ');
        for (int i = 0; i < groups.Length && i < pFlags.Count; i++)
        {
            for (int j = 0; j < groups[i].Length && j < pFlags[i].Length; j++)
                pFlags[i][j] = groups[i][j] == '1';
        }
    }
}
