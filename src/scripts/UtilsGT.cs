/*
 * Works out a tier from the PlayerLevel variable, then creates a trigger that stores the tier in a
 * quest variable and sets the Nugget unit's hitpoints and damage from per-tier tables.
 * UtilsGT_PreInit has to run before UtilsGT_Init, since _gtTier stays 0 until then.
 */
using System;

public partial class RMScript
{
    private int _gtTier = 0;

    private void UtilsGT_PreInit()
    {
        // A non-numeric PlayerLevel makes int.Parse throw. Clamping keeps the tier between 0 and
        // the tier of _gtMaxPlayerLevel, which bounds the index into the _gtNugget tables.
        int nPlayerLevel = Math.Clamp(VariableGet("PlayerLevel", _gtStartingPlayerLevel), _gtStartingPlayerLevel, _gtMaxPlayerLevel);
        _gtTier = (nPlayerLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier;
    }

    private void UtilsGT_Init()
    {
        string strTriggerGroup = "UtilsGT_TIER_";
        string strNugget = "Nugget";

        CreateTrigger(strTriggerGroup + _gtCurrentTrackingIndex, true, true);
        TriggerEffect_QuestVarSet(_gtPlayerTier, _gtTier);
        TriggerEffect_SetProtoUnitValue(strNugget, "Hitpoints", _gtNuggetHp[_gtTier]);
        TriggerEffect_SetProtoUnitValue(strNugget, "MeleeDPS", _gtNuggetMeleeDps[_gtTier]);
        TriggerEffect_SetProtoUnitValue(strNugget, "RangedDPS", _gtNuggetRangedDps[_gtTier]);

        _gtCurrentTrackingIndex++;
    }
}
