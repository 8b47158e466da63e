/*
 * Pairs a path template with a whole-number percentage weight, exposed as a 0 to 1 probability: 25
 * becomes 0.25.
 */
using UnityEngine;

[System.Serializable]
public class LevelSection : IProbability
{
    public PathTemplate m_Template;
    public int m_ProbabilityPercent;

    public LevelSection()
    { }

    public float Probability
    {
        get { return m_ProbabilityPercent * 0.01f; }
    }

    public PathTemplate Template
    {
        get { return m_Template; }
    }
}
