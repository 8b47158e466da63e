using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public interface ILevelGenerator
{
    LevelData GenerateData(Vector3 pStartPos,Vector3 pEndPos);

    LevelData GenerateStartData(Vector3 pStartPos, Vector3 pEndPos);
    float DistanceBetweenPaths{get;set;}
    float StartLength{get;}
}
 
public class LevelGenerator : MonoBehaviour, ILevelGenerator 
{
    public enum PathLevel
    {
        easy = 1,
        normal = 2,
        hard = 3,
    }

    public LevelSection[] m_StartTemplate;
    public LevelSection[] m_SimpleTemplates;
    public LevelSection[] m_NormalTemplates;
    public LevelSection[] m_HardTemplates;
    public LevelSection m_LevelEndTemplate;
    public LevelSection m_TutorialTempalte;
	public PathTemplate m_RampPathBak;

    public static MyList m_LevelTemplates;

    private static readonly RoadType[] TYPR_ROAD_CONTINUOUS_NOT_ALLOWED = 
        new RoadType[] { RoadType.BrokenNarrow, RoadType.DoubleNarrow, RoadType.Narrow, RoadType.Ramp };
    private int pathIndex = 0;
    public float m_SimpleDuration = 10f;
    public float m_NormalDuration = 130f;
    public float m_ExpertNormalDuration = 10f;
    public float m_WallMinWidthRatio = 0.25f;
    public float m_WallMaxWidthRatio = 0.75f;
    public float m_DistanceBetweenPaths = 100f;
    private float SimpleDuration {
        get {
            if (GameData.Inst.LastScore >= 55) {
                return m_ExpertNormalDuration;
            }
            return m_SimpleDuration;
        }
    }
     
    private float NormalDuration {
        get {
            if (GameData.Inst.LastScore >= 55) {
                return m_ExpertNormalDuration;
            }
            return m_NormalDuration;
        }
    }
    public LevelData GenerateData(Vector3 pStartPos,Vector3 pEndPos)
    {
        return GenerateData(pStartPos,pEndPos,m_SimpleTemplates);
    }
    public void ReplaceStartRampPath ()
    {
        foreach(var ls in m_StartTemplate){
            if(ls.Template.Data.RoadType == RoadType.Ramp)
            {
                ls.m_Template=m_RampPathBak;
            }
        }
    }
    public LevelData GenerateData(Vector3 pStartPos,Vector3 pEndPos,LevelSection[] pTemplate)
    {
        float remainLength = Mathf.Abs(pEndPos.z - pStartPos.z);

        if (remainLength == 0) {
            throw new ArgumentException("Wrong input when generate level data:");
        }

        float length = 0;

        Vector3 newStartPos = pStartPos;

        LevelData data = new LevelData(pStartPos, pEndPos);
        IPathData pathData;
        PathTemplate pathTemplate;
        RoadType preRoadType =RoadType.Narrow;
        while (remainLength > 0) {
            pathTemplate = ((LevelSection)Utility<object>.GetRandomItem(pTemplate)).Template;
            if (pathTemplate.Data.RoadType == preRoadType &&
                (preRoadType == RoadType.Narrow ||
                 preRoadType == RoadType.Ramp ||
                 preRoadType == RoadType.BrokenNarrow ||
                 preRoadType == RoadType.DoubleNarrow)) {
                continue;
            }

            preRoadType = pathTemplate.Data.RoadType;
            newStartPos.x = pStartPos.x;
            newStartPos.y = pStartPos.y;
            pathData = CreatePathData(newStartPos, pathTemplate);
            
            data.AddData(pathData);

            length = pathData.Length;
            remainLength -= length;
            newStartPos = Utility<object>.TransFowardThePath(newStartPos, length);
        }
        return data;
    }

    public IPathData CreateStartPathData(Vector3 pStartPos)
    {
        LevelSection[] levelSection = m_StartTemplate;

        if (GameData.Inst.LastScore > 35) {
            levelSection = m_NormalTemplates;
        }
		PathTemplate pathTemplate;
        pathTemplate = ((LevelSection)Utility<object>.GetRandomItem(levelSection)).Template;
        return CreatePathData(pStartPos, pathTemplate);
    }

    public IPathData CreateTutorialData(Vector3 pStartPos) 
    {
        return CreatePathData(pStartPos, m_TutorialTempalte.Template);
    }

    public IPathData CreatePathData(Vector3 pStartPos,RoadType pPreRoadType)
    {
        LevelSection[] levelSection = m_SimpleTemplates;
        if (RoundData.Inst.Score > NormalDuration) {
            levelSection = m_HardTemplates;
            Debug.Log("hard...");
        } else if(RoundData.Inst.Score > SimpleDuration){
            levelSection = m_NormalTemplates;
        }

        int index = UnityEngine.Random.Range(0, 2);
        int pathLevelIndex = pathIndex * 2 + index;

        if (pathLevelIndex >= levelSection.Length) {
            pathIndex = 0;
            pathLevelIndex = levelSection.Length - 1;
        } else {
            pathIndex++;
        }

        PathTemplate pathTemplate;
        pathTemplate = levelSection[pathLevelIndex].Template;

        return CreatePathData(pStartPos, pathTemplate);
    }

    public void Reset()
    {
        pathIndex = 0;
    }

    public IPathData CreateLevelPathData (Vector3 pStartPos, int index)
    {
        PathTemplate pathTemplate;
        LevelSection levelSection;
        if (index < m_LevelTemplates.m_LevelTemplate.Length) {
            levelSection = m_LevelTemplates.m_LevelTemplate[index];
        } else {
            pathTemplate = m_LevelEndTemplate.Template;
            return CreatePathData(pStartPos, pathTemplate);
        }

        pathTemplate = levelSection.Template;
        return CreatePathData(pStartPos, pathTemplate);
    }

    public IPathData CreatePathData(Vector3 pStartPos, PathLevel pPathLevel)
    {
        LevelSection[] levelSection = m_SimpleTemplates;
        switch (pPathLevel) {
            case PathLevel.easy:
                levelSection = m_SimpleTemplates;
                break;
            case PathLevel.normal:
                levelSection = m_NormalTemplates;
                break;
            case PathLevel.hard:
                levelSection = m_HardTemplates;
                break;
        }

        int index = UnityEngine.Random.Range(0, 2);
        int pathLevelIndex = pathIndex * 2 + index;

        if (pathLevelIndex >= levelSection.Length) {
            pathIndex = 0;
            pathLevelIndex = levelSection.Length - 1;
        } else {
            pathIndex++;
        }

        PathTemplate pathTemplate;
        pathTemplate = levelSection[pathLevelIndex].Template;

        return CreatePathData(pStartPos, pathTemplate);
    }

    public float DistanceBetweenPaths {
        get {
            return m_DistanceBetweenPaths;
        }
        set {
            m_DistanceBetweenPaths = value;
        }
    }

    public LevelData GenerateStartData(Vector3 pStartPos, Vector3 pEndPos)
    {
        return GenerateData(pStartPos, pEndPos, m_StartTemplate);
    }
    public float StartLength {
        get {
            return m_StartTemplate[0].Template.Data.Length;
        }
    }

	private IPathData CreatePathData(Vector3 pStartPos,PathTemplate pTemplate)
    {
        IPathData retval = pTemplate.Data.CreateNewData();
        retval.StartPos = pStartPos;
        retval.EndPos = Utility<object>.TransFowardThePath(pStartPos, retval.Length);
        return retval;
    }
    
    private bool IsRoadTypeNotAllowed(RoadType pType)
    {
        return pType == TYPR_ROAD_CONTINUOUS_NOT_ALLOWED[0] 
            || pType == TYPR_ROAD_CONTINUOUS_NOT_ALLOWED[1]
            || pType == TYPR_ROAD_CONTINUOUS_NOT_ALLOWED[2]
            || pType == TYPR_ROAD_CONTINUOUS_NOT_ALLOWED[3];
    }
}
