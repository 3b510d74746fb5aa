namespace Calnorex.Game.Models.Reports
{
    /// <summary>
    /// A tower of the map fell to the enemy while nobody defended it.
    /// </summary>
    public class LostTowerReport : IReport
    {
        public LostTowerReport(int towerCode)
        {
            TowerCode = towerCode;
        }

        public int TowerCode { get; private set; }
    }
}
