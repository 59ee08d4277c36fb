/*
 * xUnit tests that run RMScript with chosen variables and check the lines it logs. Run fills
 * Variables the same way the example program does. s_Scenario writes a two-object scenario file
 * once and passes it as scenarioFile. Trigger returns the indented condition and effect lines
 * recorded after the first matching CreateTrigger. Ids are read from "-> " results, so the tests
 * don't depend on how many ids were handed out before.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class RMScriptTests
{
    private static List<string> Run(params string[] strVariables)
    {
        RMScript script = new RMScript();
        foreach (string strVariable in strVariables)
        {
            string[] strParts = strVariable.Split('=', 2);
            script.Variables[strParts[0]] = strParts[1];
        }
        script.Main();
        return script.Log;
    }

    private static readonly string s_Scenario = WriteScenario();

    private static string WriteScenario()
    {
        string strPath = Path.GetTempFileName();
        // PlaceExternalObjects reads each line as name, proto unit, player, x and z.
        File.WriteAllText(strPath, "Auggie Auggie 1 120 80\nStartTower Tower 1 130 90\n");
        return "scenarioFile=" + strPath;
    }

    private static List<string> Trigger(List<string> log, string strPrefix)
    {
        int nStart = log.FindIndex(l => l.StartsWith("CreateTrigger(" + strPrefix));
        Assert.True(nStart >= 0, strPrefix);
        // TakeWhile stops at the first line without the two-space indent that AddToTrigger writes,
        // and Trim strips that indent for comparison.
        return log.Skip(nStart + 1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Trim()).ToList();
    }

    [Fact]
    public void MainPutsAuggieInStartArmyWithStanceAndObjective()
    {
        List<string> log = Run(s_Scenario, "QuestID=7");

        string strArmy = log.Single(l => l.StartsWith("CreateArmy(1, P1_START_UNIT)")).Split("-> ")[1];
        // The record reads "Place(Auggie <id>: 1 Auggie, ...", so the second space-separated
        // token, minus its colon, is the ObjectDef's mID.
        string strAuggieDef = log.Single(l => l.StartsWith("Place(Auggie ")).Split(' ')[1].TrimEnd(':');
        Assert.Equal($"AddUnitsToArmy(1, {strArmy}, {strAuggieDef})", log.Single(l => l.StartsWith("AddUnitsToArmy")));
        Assert.Equal(new[] { $"TriggerEffect_ArmySetStance(1, {strArmy}, Defensive)" }, Trigger(log, "SCRIPT_SET_STANCE"));
        Assert.Equal(new[] { "TriggerCondition_QuestVarCheck(MOUNTAIN_CLIMBED, ==, 1)", "TriggerEffect_QuestObjectiveComplete(7, ClimbMountain)" },
            Trigger(log, "_Complete_Objective_ALPINEADV"));
        Assert.Equal("SetStatusText(Done., 1)", log.Last());
    }

    [Fact]
    public void MainWithoutQuestIDOrScenarioFile()
    {
        List<string> log = Run(s_Scenario);
        Assert.DoesNotContain(log, l => l.Contains("_Complete_Objective_ALPINEADV"));
        Assert.Equal("SetStatusText(Done., 1)", log.Last());

        log = Run("QuestID=7");
        // Without scenarioFile, only the starting status and the failure status are logged, even
        // when QuestID is given.
        Assert.Equal(new[] { "SetStatusText(, 0.01)", "SetStatusText(Failed to load. Invalid scenarioFile., 1)" }, log);
    }

    [Theory]
    [InlineData("PlayerLevel=3", 0, "150", "0.18", "0.15")]
    [InlineData("PlayerLevel=32", 2, "225", "0.27", "0.27")]
    [InlineData("PlayerLevel=99", 4, "700", "0.7", "0.7")]
    public void GrumbleTimeSetsTierFromPlayerLevel(string strLevel, int nTier, string strHp, string strMelee, string strRanged)
    {
        Assert.Equal(new[] { $"TriggerEffect_QuestVarSet(GT_PlayerTier, {nTier})", $"TriggerEffect_SetProtoUnitValue(Nugget, Hitpoints, {strHp})",
            $"TriggerEffect_SetProtoUnitValue(Nugget, MeleeDPS, {strMelee})", $"TriggerEffect_SetProtoUnitValue(Nugget, RangedDPS, {strRanged})" },
            Trigger(Run(s_Scenario, strLevel), "UtilsGT_"));
    }

    [Fact]
    public void TechTriggerSetsPlayerTechsActive()
    {
        // Four techs per line, in the order UtilsCH_UpgradeTech walks lines and levels, all
        // expected at status 2 after a zero-second timer.
        int[] nTechs = { 74, 0, 1, 2, 113, 110, 111, 112, 780, 773, 774, 775, 833, 830, 831, 832 };
        Assert.Equal(new[] { "TriggerCondition_Timer(0)" }.Concat(nTechs.Select(n => $"TriggerEffect_SetTechStatus(1, {n}, 2)")),
            Trigger(Run(s_Scenario), "UtilsCH_"));
    }

    [Fact]
    public void CampInAreaMoveFiresForcedArmyLoop()
    {
        RMScript script = new RMScript();
        // Core_MakeCampInArea is private, so it is reached through reflection. The argument array
        // must match its parameters in count and type, or Invoke throws.
        typeof(RMScript).GetMethod("Core_MakeCampInArea", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script,
            new object[] { 2, "Camp", "Wolf", 0f, 30f, "target", true, new Class("camps"), new Area(), 0f, 0f, null, 0f, 0f, false, null, 0, -1 });
        string strLoop = script.Log.Single(l => l.StartsWith("CreateTrigger(UtilsCA_CAMPA_1001_TRIGGER_LOOP")).Split("-> ")[1];
        string strArmy = script.Log.Single(l => l.StartsWith("CreateArmy(2, UtilsCA_CAMPA_1001_ARMY_DEPLOY)")).Split("-> ")[1];
        // The move's last argument must be the loop trigger's id, which is the trigger the move
        // fires.
        Assert.Equal(new[] { $"TriggerEffect_ArmyMove(2, {strArmy}, target, true, {strLoop})" }, Trigger(script.Log, "UtilsCA_CAMPA_1001_TRIGGER_MOVE"));
    }
}
