/// <summary>
/// Read-only record of a level plus surviving and total unit counts, all fixed at construction
/// because the setters are private.
/// </summary>
public class CombatUnitResultStats
{
    public CombatUnitResultStats(int level, int survivingUnits, int totalUnits)
    {
        Level = level;
        SurvivingUnit = survivingUnits;
        TotalUnit = totalUnits;
    }

    public int Level
    {
        get; private set;
    }

    public int SurvivingUnit
    {
        get;  private set;
    }


    public int TotalUnit
    {
        get; private set;
    }
}
