// Plain stand-in for the game engine's random-map host, which can't be had here: only the members the map scripts call, each recording what it does in Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

public class Class
{
    public string mName;

    public Class(string strName)
    {
        mName = strName;
    }
}

public class Constraint
{
}

public class ClassDistanceConstraint : Constraint
{
    public ClassDistanceConstraint(string strName, Class cClass, float nDistance)
    {
    }
}

public class EdgeDistanceConstraint : Constraint
{
    public EdgeDistanceConstraint(string strName, Area area, float nDistance)
    {
    }
}

public class Area
{
    public float mCenterX = 0.5f, mCenterZ = 0.5f;
}

public class TerrainData
{
}

public class AnimalCollective
{
}

public class TerrainPickerRegionType
{
}

public class ExternalObjectSet
{
    public Dictionary<string, ObjectDef> ObjectList = new Dictionary<string, ObjectDef>();
}

public class ObjectDef
{
    public int mID;
    private string m_Name;
    private string m_Items = "";
    private string m_ClassName = "";
    private bool m_RandomRotation;
    private Dictionary<int, int> m_FirstUnitOfPlayer = new Dictionary<int, int>();

    public ObjectDef(string strName)
    {
        m_Name = strName;
        mID = RandomMap.Current.NewID();
    }

    public void AddItem(string strProtoUnit, int nCount, float nDistance)
    {
        m_Items += " " + nCount + " " + strProtoUnit;
    }

    public void AddToClass(Class cClass)
    {
        m_ClassName = cClass.mName;
    }

    public void AddConstraint(Constraint constraint)
    {
    }

    public void SetMinDistance(float nDistance)
    {
    }

    public void SetMaxDistance(float nDistance)
    {
    }

    public void SetRandomRotation(bool bRandom)
    {
        m_RandomRotation = bRandom;
    }

    public void PlaceAtLoc(int playerID, float xFraction, float zFraction, int nCount)
    {
        Place(playerID, RandomMap.Current.XFractionToMeters(xFraction), RandomMap.Current.ZFractionToMeters(zFraction), nCount);
    }

    public void PlaceInArea(int playerID, Area area, int nCount)
    {
        PlaceAtLoc(playerID, area.mCenterX, area.mCenterZ, nCount);
    }

    public int GetUnitPlacedOfPlayer(int playerID)
    {
        return m_FirstUnitOfPlayer.TryGetValue(playerID, out int nUnit) ? nUnit : -1;
    }

    internal void Place(int playerID, float x, float z, int nCount)
    {
        float nRotation = m_RandomRotation ? Random.Shared.Next(360) : 0;
        for (int i = 0; i < nCount; i++)
        {
            int nUnit = RandomMap.Current.NewID();
            RandomMap.Current.m_UnitPositions[nUnit] = new float[] { x, z };
            m_FirstUnitOfPlayer.TryAdd(playerID, nUnit);
            RandomMap.Current.Record($"{m_Name} {mID}:{m_Items}, {m_ClassName}, {playerID}, {x}, {z}, {nRotation}", nUnit);
        }
    }
}

public abstract class RandomMap
{
    internal static RandomMap Current;
    internal Dictionary<int, float[]> m_UnitPositions = new Dictionary<int, float[]>();
    public Dictionary<string, string> Variables = new Dictionary<string, string>();
    public List<string> Log = new List<string>();
    private List<string[]> m_ScenarioObjects = new List<string[]>();
    private int m_NextID = 1;
    private float m_MapSize = 512;

    protected RandomMap()
    {
        Current = this;
    }

    public abstract void Main();

    internal int NewID()
    {
        return m_NextID++;
    }

    internal void Record(string strArgs, object result = null, [CallerMemberName] string strName = "")
    {
        Log.Add(strName + "(" + strArgs + ")" + (result == null ? "" : " -> " + result));
    }

    private void AddToTrigger(string strArgs, [CallerMemberName] string strName = "")
    {
        Log.Add("  " + strName + "(" + strArgs + ")");
    }

    public string VariableGet(string strName, string strDefault)
    {
        return Variables.TryGetValue(strName, out string strValue) ? strValue : strDefault;
    }

    public int VariableGet(string strName, int nDefault)
    {
        return Variables.TryGetValue(strName, out string strValue) ? int.Parse(strValue) : nDefault;
    }

    public void SetStatusText(string strText, float nProgress)
    {
        Record($"{strText}, {nProgress}");
    }

    public void GetTerrain(string strTerrain)
    {
        Record(strTerrain);
    }

    public void SetSkipBeautify(bool bSkip)
    {
        Record($"{bSkip}");
    }

    public void InitializeFromScenario(string strPath)
    {
        foreach (string strLine in File.ReadAllLines(strPath))
        {
            string[] strFields = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (strFields.Length > 0)
            {
                m_ScenarioObjects.Add(strFields);
            }
        }
        Record(strPath);
    }

    public ExternalObjectSet PlaceExternalObjects(Class cClass, float nDistance)
    {
        ExternalObjectSet objSet = new ExternalObjectSet();
        foreach (string[] strFields in m_ScenarioObjects)
        {
            ObjectDef obj = new ObjectDef(strFields[0]);
            obj.AddItem(strFields[1], 1, 0.0f);
            obj.AddToClass(cClass);
            obj.Place(int.Parse(strFields[2]), float.Parse(strFields[3], CultureInfo.InvariantCulture), float.Parse(strFields[4], CultureInfo.InvariantCulture), 1);
            objSet.ObjectList[strFields[0]] = obj;
        }
        return objSet;
    }

    public int CreateArmy(int playerID, string strName)
    {
        int nArmy = NewID();
        Record($"{playerID}, {strName}", nArmy);
        return nArmy;
    }

    public void AddUnitsToArmy(int playerID, int nArmy, int objectDefID)
    {
        Record($"{playerID}, {nArmy}, {objectDefID}");
    }

    public void GetUnitPosition(int nUnit, out float x, out float z)
    {
        x = m_UnitPositions[nUnit][0];
        z = m_UnitPositions[nUnit][1];
    }

    public string GetTriggerLocationString(float x, float z)
    {
        return x.ToString(CultureInfo.InvariantCulture) + ",0," + z.ToString(CultureInfo.InvariantCulture);
    }

    public float XFractionToMeters(float xFraction)
    {
        return xFraction * m_MapSize;
    }

    public float ZFractionToMeters(float zFraction)
    {
        return zFraction * m_MapSize;
    }

    public float XMetersToFraction(float x)
    {
        return x / m_MapSize;
    }

    public float ZMetersToFraction(float z)
    {
        return z / m_MapSize;
    }

    public int CreateTrigger(string strName, bool bActive, bool bRunImmediately, bool bLoop = false, int nPriority = 0, params bool[] bOptions)
    {
        int nTrigger = NewID();
        Record($"{strName}, {bActive}, {bRunImmediately}, {bLoop}, {nPriority}" + string.Concat(Array.ConvertAll(bOptions, b => ", " + b)), nTrigger);
        return nTrigger;
    }

    public void SetTriggerActive(bool bActive)
    {
        AddToTrigger($"{bActive}");
    }

    public void SetTriggerPriority(int nPriority)
    {
        AddToTrigger($"{nPriority}");
    }

    public void TriggerCondition_Timer(float nSeconds)
    {
        AddToTrigger($"{nSeconds}");
    }

    public void TriggerCondition_ArmyDistanceToPoint(int playerID, int nArmy, string strLoc, string strOp, float nDistance)
    {
        AddToTrigger($"{playerID}, {nArmy}, {strLoc}, {strOp}, {nDistance}");
    }

    public void TriggerCondition_PlayerUnitCount(int playerID, string strProtoUnit, string strOp, int nCount)
    {
        AddToTrigger($"{playerID}, {strProtoUnit}, {strOp}, {nCount}");
    }

    public void TriggerCondition_QuestVarCheck(string strVar, string strOp, int nValue)
    {
        AddToTrigger($"{strVar}, {strOp}, {nValue}");
    }

    public void TriggerCondition_PlayerPopulation(int playerID, string strOp, int nCount)
    {
        AddToTrigger($"{playerID}, {strOp}, {nCount}");
    }

    public void TriggerEffect_ArmyMove(int playerID, int nArmy, string strLoc, string strDisplay, int nFireTrigger = -1)
    {
        AddToTrigger($"{playerID}, {nArmy}, {strLoc}, {strDisplay}, {nFireTrigger}");
    }

    public void TriggerEffect_ArmyDeploy(int playerID, int nArmy, string strProtoUnit, string strLoc, int nCount, string strDisplay)
    {
        AddToTrigger($"{playerID}, {nArmy}, {strProtoUnit}, {strLoc}, {nCount}, {strDisplay}");
    }

    public void TriggerEffect_FireEvent(int nTrigger)
    {
        AddToTrigger($"{nTrigger}");
    }

    public void TriggerEffect_ArmySetStance(int playerID, int nArmy, string strStance)
    {
        AddToTrigger($"{playerID}, {nArmy}, {strStance}");
    }

    public void TriggerEffect_QuestObjectiveComplete(int nQuestID, string strObjective)
    {
        AddToTrigger($"{nQuestID}, {strObjective}");
    }

    public void TriggerEffect_QuestVarSet(string strVar, int nValue)
    {
        AddToTrigger($"{strVar}, {nValue}");
    }

    public void TriggerEffect_SetProtoUnitValue(string strProtoUnit, string strField, float nValue)
    {
        AddToTrigger($"{strProtoUnit}, {strField}, {nValue}");
    }

    public void TriggerEffect_SetTechStatus(int playerID, int nTech, int nStatus)
    {
        AddToTrigger($"{playerID}, {nTech}, {nStatus}");
    }
}
