public partial class RMScript
{
    /// <summary>
    /// Places one object definition holding a single strGrouping item for the player at (x, z) in
    /// meters, converted to map fractions. Its name ends with m_CurrentGroupIndex, which is bumped
    /// afterwards, so "X_" and camp 3 give "X_3_GROUPING_0", then "X_3_GROUPING_1".
    /// </summary>
    private void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string strTriggerGroup, int nCampIndex, bool bRotate)
    {
        ObjectDef grouping = new ObjectDef(strTriggerGroup + nCampIndex + "_GROUPING_" + m_CurrentGroupIndex);
        grouping.AddItem(strGrouping, 1, 0.0f);
        grouping.AddToClass(playerGroupingClass);
        grouping.SetRandomRotation(bRotate);
        grouping.PlaceAtLoc(playerID, XMetersToFraction(x), ZMetersToFraction(z), 1);

        m_CurrentGroupIndex++;
    }
}
