/*
 * Builds one trigger that fires after a delay and sets a player's tech status along four lines:
 * the age line and the SPC, HAL and SIE lines. Every level up to a line's target becomes active,
 * and the level just above it becomes obtainable. m_CurrentCHTriggerIndex gives each trigger its
 * own name.
 */
using System;

public class TechLevelSet
{
    public int PlayerAge;
    public int SPC_TechLevel;
    public int HAL_TechLevel;
    public int SIE_TechLevel;
}

public partial class RMScript
{
    private void UtilsCH_UpgradeTech(int playerID, TechLevelSet techLevels, float delay)
    {
        int[] nLineLevels = { techLevels.PlayerAge, techLevels.SPC_TechLevel, techLevels.HAL_TechLevel, techLevels.SIE_TechLevel };
        int nMaxLevel = m_TechData_Age.GetLength(1) + 1;

        CreateTrigger("UtilsCH_UPGRADE_" + m_CurrentCHTriggerIndex, true, false);
        TriggerCondition_Timer(delay);
        for (int nLine = 0; nLine < nLineLevels.Length; nLine++)
        {
            // Level 1 uses m_TechData_Start and level n uses column n-2 of m_TechData_Age, so
            // nMaxLevel is the column count plus one. With 3 columns and a target of 2, levels 1
            // and 2 are set active and level 3 obtainable; a target of 4 or more sets all four
            // active.
            for (int nLevel = 1; nLevel <= Math.Min(nLineLevels[nLine] + 1, nMaxLevel); nLevel++)
            {
                int nTech = nLevel == 1 ? m_TechData_Start[nLine] : m_TechData_Age[nLine, nLevel - 2];
                TriggerEffect_SetTechStatus(playerID, nTech, nLevel <= nLineLevels[nLine] ? m_TechStatusActive : m_TechStatusObtainable);
            }
        }

        m_CurrentCHTriggerIndex++;
    }
}
