/*
 * Camps are built here from a spawner building and map triggers: placing the building, recording
 * its position, then wiring a spawn trigger that deploys one unit at that spot each interval while
 * its conditions hold. An optional move trigger sends deployed units to a target, and an optional
 * start trigger delays the first spawn. Main reads the scenario file, places its objects, then
 * hands them to PostInitSetup for start-army, tech and quest triggers. Condition and effect calls
 * take no trigger ID, so each applies to the trigger created just before it, and the order of
 * calls matters. Both camp builders share m_CurrentCampIndex to keep every generated name unique.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// Places the factory somewhere inside spawnArea rather than at a fixed point, and returns the
    /// spawn trigger's ID.
    /// </summary>
    private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy,
        Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar,
        int MaintainCount, int nPredefinedArmyID)
    {
        // Without an area or a factory unit there is nothing to place, so -1 is returned before
        // any army is created or the camp index is advanced.
        if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit))
        {
            return -1;
        }

        float nFactoryXPos = 0, nFactoryZPos = 0;
        // The prefix plus m_CurrentCampIndex gives each object, army and trigger of this camp its
        // own name, e.g. "UtilsCA_CAMPA_1001_FACTORY".
        string strTriggerGroup = "UtilsCA_CAMPA_";
        string displayStrings = "true";
        string triggerFactoryLoc = null;

        int nTriggerLoop = -1, nTriggerMove = -1, nTriggerSpawn = -1, nTriggerMoveArmy = -1;

        // A caller-supplied army ID lets several camps deploy into one army; -1 asks for a fresh
        // one.
        int nSpawnArmyID = nPredefinedArmyID;
        if (nSpawnArmyID == -1) {
            nSpawnArmyID = CreateArmy(playerID, strTriggerGroup + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }

        ObjectDef camp = new ObjectDef(strTriggerGroup + m_CurrentCampIndex + "_FACTORY");
        camp.AddItem(strFactoryUnit, 1, 0.0f);
        camp.AddToClass(cSpawnerClass);

		// Each distance constraint is added only for a positive distance, so 0 disables it.
		if (nEdgeDist > 0)
		{
			Constraint dist1 = new EdgeDistanceConstraint(strTriggerGroup + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
			camp.AddConstraint(dist1);
		}
        if (nClassDist > 0)
        {
            Constraint dist2 = new ClassDistanceConstraint(strTriggerGroup + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
            camp.AddConstraint(dist2);
        }
		camp.PlaceInArea(playerID, spawnArea, 1);

        // The real placed position, not the area, is what later spawns and the distance check use.
        GetUnitPosition(camp.GetUnitPlacedOfPlayer(playerID), out nFactoryXPos, out nFactoryZPos);
        triggerFactoryLoc = GetTriggerLocationString(nFactoryXPos, nFactoryZPos);

        // The factory building is put in its own army so the spawn trigger can test where that
        // army is.
        nTriggerMoveArmy = CreateArmy(playerID, strTriggerGroup + m_CurrentCampIndex + "_ARMY_SPAWN");
        AddUnitsToArmy(playerID, nTriggerMoveArmy, camp.mID);

        if (!string.IsNullOrEmpty(strCampGrouping))
        {
            UtilsAH_AddGrouping(playerID, strCampGrouping, nFactoryXPos + offsetX, nFactoryZPos + offsetZ, strTriggerGroup, m_CurrentCampIndex, bRotate);
        }

        if (!string.IsNullOrEmpty(strTargetLoc))
        {
            if (bForceArmy)
            {
                // With bForceArmy a separate loop trigger reissues the move order on a fixed
                // 19-second timer.
                nTriggerLoop = CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(19.0f); // anticipate global timer
                TriggerEffect_ArmyMove(playerID, nSpawnArmyID, strTargetLoc, "true");
            }

            // The move trigger has no condition of its own and is fired by the spawn trigger after
            // each deploy; nTriggerLoop is -1 here when not forcing.
            nTriggerMove = CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, nSpawnArmyID, strTargetLoc, "true", nTriggerLoop);
        }

        // The spawn trigger is created last among the camp's triggers, so the following conditions
        // and effects attach to it.
        nTriggerSpawn = CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        TriggerCondition_Timer(nSpawnInterval);
        if (nTriggerMoveArmy > -1)
        {
            // Spawning needs the factory's army to be within 10 of the factory's recorded
            // location.
            TriggerCondition_ArmyDistanceToPoint(playerID, nTriggerMoveArmy, triggerFactoryLoc, "<", 10.0f);
        }
        if (MaintainCount > 0)
        {
            // With "<=", a MaintainCount of 5 still allows a spawn when 5 exist, so the count can
            // reach 6.
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<=", MaintainCount);
        }
        if (!string.IsNullOrEmpty(strReqQuestVar))
        {
            // A named quest variable blocks spawning once it becomes non-zero.
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }
        // Spawning stops while the player's population is at or above m_MaxPopAllowed (180).
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        // Deploys a single strDeployUnit at the factory location into the spawn army.
        TriggerEffect_ArmyDeploy(playerID, nSpawnArmyID, strDeployUnit, triggerFactoryLoc, 1, displayStrings);

		if (nTriggerMove > -1) 
		{
            TriggerEffect_FireEvent(nTriggerMove);
        }
        // With a start delay the spawn trigger begins inactive, and a one-shot start trigger fires
        // it after nStartDelay seconds.
        if (nStartDelay > 0) 
		{
			SetTriggerActive(false);
			CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_START", true, false);
			TriggerCondition_Timer(nStartDelay);
			TriggerEffect_FireEvent(nTriggerSpawn);
        }

        // Advanced only after all names are built, so the next camp gets a fresh index.
        m_CurrentCampIndex++;

        return nTriggerSpawn;
    }

    /// <summary>
    /// Places the factory near a given point, allows a camp with no factory at all, and takes the
    /// loop delay and a priority rule from its caller.
    /// </summary>
    private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy,
        Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount,
        List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
    {
        float nFactoryXPos = 0, nFactoryZPos = 0;
        string strTriggerGroup = "UtilsCA_CAMPL_";
        string displayStrings = "true";
        string triggerFactoryLoc = null;

        int nTriggerLoop = -1, nTriggerMove = -1, nTriggerSpawn = -1, nTriggerMoveArmy = -1;

        int nSpawnArmyID = nPredefinedArmyID;
        if (nSpawnArmyID == -1) {
            nSpawnArmyID = CreateArmy(playerID, strTriggerGroup + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }

        // An empty factory unit gives a camp that spawns at the bare location, with no building
        // and no factory army.
        if (!string.IsNullOrEmpty(strFactoryUnit))
        {
            ObjectDef camp = new ObjectDef(strTriggerGroup + m_CurrentCampIndex + "_FACTORY");
            camp.AddItem(strFactoryUnit, 1, 0.0f);
            // Min and max distance bound how far from (locX, locZ) the factory may be put;
            // factoryConstraints may be null.
            camp.SetMinDistance(minFactoryDistance);
            camp.SetMaxDistance(maxFactoryDistance);
            camp.AddToClass(cSpawnerClass);

            if (factoryConstraints != null)
            {
                foreach (Constraint cTmp in factoryConstraints)
                {
                    camp.AddConstraint(cTmp);
                }
            }

            camp.PlaceAtLoc(playerID, locX, locZ, 1);

            GetUnitPosition(camp.GetUnitPlacedOfPlayer(playerID), out nFactoryXPos, out nFactoryZPos);
            triggerFactoryLoc = GetTriggerLocationString(nFactoryXPos, nFactoryZPos);

            nTriggerMoveArmy = CreateArmy(playerID, strTriggerGroup + m_CurrentCampIndex + "_ARMY_SPAWN");
            AddUnitsToArmy(playerID, nTriggerMoveArmy, camp.mID);
        }
        else
        {
            // Without a factory, locX and locZ are map fractions converted to meters to form the
            // spawn point.
            nFactoryXPos = XFractionToMeters(locX);
            nFactoryZPos = ZFractionToMeters(locZ);
            triggerFactoryLoc = GetTriggerLocationString(nFactoryXPos, nFactoryZPos);
        }

        if (!string.IsNullOrEmpty(strCampGrouping))
        {
            UtilsAH_AddGrouping(playerID, strCampGrouping, nFactoryXPos + offsetX, nFactoryZPos + offsetZ, strTriggerGroup, m_CurrentCampIndex, bRotate);
        }

        if (!string.IsNullOrEmpty(strTargetLoc))
        {
            if (bForceArmy)
            {
                nTriggerLoop = CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                // Unlike the area version, the loop interval comes from nLoopDelay.
                TriggerCondition_Timer(nLoopDelay); // anticipate global timer

                TriggerEffect_ArmyMove(playerID, nSpawnArmyID, strTargetLoc, "true");
            }

            nTriggerMove = CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);

            TriggerEffect_ArmyMove(playerID, nSpawnArmyID, strTargetLoc, "true", nTriggerLoop);
        }

        nTriggerSpawn = CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        // Intervals of 5 seconds or less give the spawn trigger priority 4.
        if (nSpawnInterval <= 5)
        {
            SetTriggerPriority(4);
        }
        TriggerCondition_Timer(nSpawnInterval);

        // nTriggerMoveArmy stays -1 when no factory was placed, so the distance condition is then
        // left out.
        if (nTriggerMoveArmy > -1)
        {
            TriggerCondition_ArmyDistanceToPoint(playerID, nTriggerMoveArmy, triggerFactoryLoc, "<", 10.0f);
        }
        if (MaintainCount > 0)
        {
            // Here "<" caps the count: a MaintainCount of 5 allows a spawn only while 4 or fewer
            // exist.
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }
        if (!string.IsNullOrEmpty(strReqQuestVar))
        {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }
		TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
		TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        TriggerEffect_ArmyDeploy(playerID, nSpawnArmyID, strDeployUnit, triggerFactoryLoc, 1, displayStrings);
        if (nTriggerMove > -1)
        {
            TriggerEffect_FireEvent(nTriggerMove);
        }
        if (nStartDelay > 0)
        {
            SetTriggerActive(false);
            CreateTrigger(strTriggerGroup + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(nTriggerSpawn);
        }

        // Shared with the area version, so camps of both kinds never reuse an index.
        m_CurrentCampIndex++;

        return nTriggerSpawn;
    }

    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();
    private Class playerGroupingClass = new Class("player Grouping");
    private string m_PopupTextResourceBonus = "{61954}";
    /// <summary>
    /// Counters that start at 1001 and supply unique suffixes for generated names.
    /// </summary>
    private int m_CurrentCTTriggerIndex = 1001;
    private int m_CurrentCHTriggerIndex = 1001;
    private int m_TechStatusActive = 2;
    private int m_TechStatusObtainable = 1;
    /// <summary>
    /// One row per tech line: the start tech, then three per-age entries in each age table.
    /// </summary>
    private int[] m_TechData_Start = { 74,   113,  780,  833,  1916, 1420, 1576, 2364 };
    private int[,] m_TechData_Age = { { 0, 1, 2 },
                                      { 110,  111,  112 },
                                      { 773,  774,  775 },
                                      { 830,  831,  832 },
                                      { 1917, 1918, 1919 },
                                      { 1483, 1418, 1419 },
                                      { 1573, 1574, 1575 },
                                      { 2365, 2366, 2367 } };
    private int[,] m_TechData_ChampionAge = { { 0,    1498, 1179 },
                                              { 110,  111,  112 },
                                              { 1777, 1499, 1181 },
                                              { 1757, 1500, 1180 },
                                              { 1917, 1992, 1993 },
                                              { 1483, 1501, 1505 },
                                              { 1744, 1646, 1648 },
                                              { 2365, 2467, 2468 } };
    /// <summary>
    /// -1 marks rows and ages with no dummy tech.
    /// </summary>
    private int[,] m_TechData_DummyAge = { { -1,   -1,   -1 },
                                              { 442,   443,   444 },
                                              { -1,   -1,   -1 },
                                              { -1,   -1,   -1 },
                                              { -1, -1, -1 },
                                              { 1484, -1, -1 },
                                              { -1, -1, -1 },
                                              { -1, -1, -1 } };

	// Grumble Time
	private int _gtCurrentTrackingIndex = 1001;
	private readonly int _gtLevelsPerTier = 5;
	private readonly int _gtMaxPlayerLevel = 40;
	/// <summary>
	/// Five values per stat, one per Grumble Time tier.
	/// </summary>
	private readonly float[] _gtNuggetHp = { 150, 180, 225, 450, 700 };
	private readonly float[] _gtNuggetMeleeDps = { .18f, .18f, .27f, .55f, .7f };
	private readonly float[] _gtNuggetRangedDps = { .15f, .15f, .27f, .55f, .7f };
	private readonly string _gtPlayerTier = "GT_PlayerTier";
	private readonly int _gtStartingPlayerLevel = 20;

    private int m_CurrentCampIndex = 1001;
    private int m_CurrentGroupIndex = 1001;
    private int m_CurrentForceCompleteIndex = 1;
    private int m_CurrentObjectIndex = 1;
    private int m_CurrentAreaIndex = 1;
    /// <summary>
    /// Used as the population ceiling in every camp's spawn trigger.
    /// </summary>
    private int m_MaxPopAllowed = 180;
    private string m_DefaultTerrain = "Celtic Alps";
    /// <summary>
    /// The human player whom PostInitSetup's start army, tech and quest trigger target.
    /// </summary>
    private int m_HumanPlayerID = 1;

    public override void Main() 
    {
        // Grumble Time pre-initialisation runs before the scenario loads; UtilsGT_Init runs only
        // after external objects are placed.
        UtilsGT_PreInit();

        SetStatusText("", 0.01f);
        string str = VariableGet("scenarioFile", "");
        // Without a scenario file the map cannot be built, so the status reports failure and
        // nothing else runs.
        if (string.IsNullOrEmpty(str))
        {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
            return;
        }

        // The default terrain is fetched before the scenario is applied.
        GetTerrain(m_DefaultTerrain);

        InitializeFromScenario(str);

        // Skip Beautify
        SetSkipBeautify(true);

        // Define Classes
        Class cQuestTarget = new Class("questTargets");

        // Define Constraints
        Constraint cQuestTargetConstraint = new ClassDistanceConstraint("quest target constraint", cQuestTarget, 30);

        // -------------------------
        // -- Place External Objects
        // -------------------------
        ExternalObjectSet objSet = PlaceExternalObjects(cQuestTarget, 0f);

        // GrumbleTime Initialize
        UtilsGT_Init();

        // Finish Map Visuals
        FinishMapVisuals();

        // -------------------------
        // -- Final Stuff
        // -------------------------
        PostInitSetup(objSet);

        // Reached only when every earlier step has run.
        SetStatusText("Done.", 1.0f);
    }

    private void FinishMapVisuals()
    {
    }

    private void PostInitSetup(ExternalObjectSet objSet)
    {
        // The "Auggie" object, if the scenario has one, goes into this army; the army is created
        // even when none is found.
        int armyDeployStart = CreateArmy(m_HumanPlayerID, "P1_START_UNIT");
        foreach (KeyValuePair<string, ObjectDef> obj in objSet.ObjectList)
        {
            switch (obj.Key)
            {
                case "Auggie":
                    AddUnitsToArmy(m_HumanPlayerID, armyDeployStart, obj.Value.mID);
                    // A trigger that puts the start army in a defensive stance.
                    CreateTrigger("SCRIPT_SET_STANCE", true, true, false, 4, false, false);
					TriggerEffect_ArmySetStance(m_HumanPlayerID, armyDeployStart, "Defensive");
                    break;
            }
        }

        // Tech the player up
        TechLevelSet playerTech = new TechLevelSet();
        // Age 4 with all three tech levels at 4 is applied at once, with a delay of 0.
        playerTech.PlayerAge = 4;
        playerTech.SPC_TechLevel = 4;
        playerTech.HAL_TechLevel = 4;
        playerTech.SIE_TechLevel = 4;
        UtilsCH_UpgradeTech(m_HumanPlayerID, playerTech, 0f);

        // Quest Refresh

        int iQuestID = VariableGet("QuestID", 0);
        // A QuestID of 0 means no quest, so no completion trigger is made; otherwise the
        // ClimbMountain objective completes once MOUNTAIN_CLIMBED equals 1.
        if (iQuestID != 0)
        {
            CreateTrigger("_Complete_Objective_ALPINEADV", true, true, false, 4, false, false);
            TriggerCondition_QuestVarCheck("MOUNTAIN_CLIMBED", "==", 1);
            TriggerEffect_QuestObjectiveComplete(iQuestID, "ClimbMountain");
        }
    }
}
