/*
 * Serializable holders for arrays of LevelSection templates, plus one shared static array.
 */
using System;

[Serializable]
public class MyList
{
	public LevelSection[] m_LevelTemplate;
	public MyList(int length)
	{
		m_LevelTemplate = new LevelSection[length];
	}
}

[Serializable]
public class MyListArr
{
    public static MyList[] myList;
}
