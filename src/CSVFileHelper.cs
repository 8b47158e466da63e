/*
 * Loads two comma-separated text assets from Resources into static row lists and turns a chosen
 * row into the hero speed and LevelGenerator.m_LevelTemplates. LoadCSV_toString resolves every
 * level row up front into MyListArr.myList, while challenge rows stay as strings and are resolved
 * on each InitChallenge call. Resolving a row needs GameMgr.Inst's spawner and its LevelGenerator
 * to exist, and InitLevel needs LoadCSV_toString to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the level and challenge rows from Resources. A row is the hero speed, then the names of
/// the LevelGenerator's path templates in order: "70,Start,Simple1,Normal1,Normal2,Normal3".
/// </summary>
[Serializable]
public class CSVFileHelper
{
    private const string LEVEL_FILE_NAME = "Levels";
    private const string CHALLENGE_FILE_NAME = "Challenges";

    public static List<string[]> mLevelDataList = new List<string[]>();
    public static List<string[]> mLevelChallengeDataList = new List<string[]>();
    public static int m_HeroSpeed;

    public static void LoadCSV_toString()
    {
        mLevelDataList = Load(LEVEL_FILE_NAME);
        // One entry per level row at the same index, so InitLevel(n) reads row n of both lists.
        MyListArr.myList = new MyList[mLevelDataList.Count];
        for (int i = 0; i < mLevelDataList.Count; i++)
        {
            MyListArr.myList[i] = ToMyList(mLevelDataList[i]);
        }
    }

    public static void LoadCSVTwo_toString()
    {
        mLevelChallengeDataList = Load(CHALLENGE_FILE_NAME);
    }

    public void InitLevel(int n)
    {
        // Column 0 is the speed; a non-integer cell makes int.Parse throw, and an n past the last
        // row throws before anything is set.
        m_HeroSpeed = int.Parse(mLevelDataList[n][0]);
        LevelGenerator.m_LevelTemplates = MyListArr.myList[n];
    }

    public void InitChallenge(int n)
    {
        m_HeroSpeed = int.Parse(mLevelChallengeDataList[n][0]);
        // The names are matched again on every call, so a bad challenge row throws here rather
        // than at load time.
        LevelGenerator.m_LevelTemplates = ToMyList(mLevelChallengeDataList[n]);
    }

    private static List<string[]> Load(string pName)
    {
        TextAsset file = (TextAsset)Resources.Load(pName, typeof(TextAsset));
        List<string[]> rows = new List<string[]>();
        foreach (string line in file.text.Split('\n'))
        {
            // Trim drops the '\r' of CRLF line endings, and blank lines are skipped, so
            // "70,Start\r\n\r\n" gives one row {"70","Start"}.
            string row = line.Trim();
            if (row.Length > 0)
                rows.Add(row.Split(','));
        }
        return rows;
    }

    // 按名字找到路径模板
    private static MyList ToMyList(string[] pRow)
    {
        LevelGenerator generator = GameMgr.Inst.m_Spawner.m_LevelGenerator;
        // Templates are searched start, simple, normal, hard; the inner loop does not break, so if
        // two share a name the later one in this order is kept.
        LevelSection[] sections = generator.m_StartTemplate.Concat(generator.m_SimpleTemplates)
            .Concat(generator.m_NormalTemplates).Concat(generator.m_HardTemplates).ToArray();
        // One slot per name after the speed column: the sample row
        // "70,Start,Simple1,Normal1,Normal2,Normal3" gives 5.
        MyList list = new MyList(pRow.Length - 1);
        for (int i = 1; i < pRow.Length; i++)
        {
            string name = pRow[i].Trim();
            foreach (LevelSection section in sections)
            {
                if (section.Template.name == name)
                {
                    list.m_LevelTemplate[i - 1] = section;
                }
            }
            // A name that matched no template stops the whole row with an ArgumentException naming
            // it.
            if (list.m_LevelTemplate[i - 1] == null)
                throw new ArgumentException("No path template named " + name);
        }
        return list;
    }
}
