using Calnorex.Game.Models.Reports;

namespace Calnorex.Game.Facades.Reports
{
    /// <summary>
    /// A row of the battle log: the report it shows, and the texts its view filled.
    /// </summary>
    public class ReportSlot : GenericSlotBase
    {
        public ReportSlot(IReport data)
        {
            Data = data;
        }

        public IReport Data { get; private set; }

        public override string AssetPath
        {
            get { return "Popups/logReportBar"; }
        }
    }
}
