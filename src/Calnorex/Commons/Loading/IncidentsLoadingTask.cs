/*
 * Registers two general incidents with the incident service: a system report saved with the Once
 * strategy and a load report saved with the Always strategy. Each report is passed as a delegate
 * to a method that builds a tab-separated "Label:\tvalue" text, one line per field, with
 * StringBuilder. Both builders are virtual, so subclasses can extend the reports.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Calnorex.Commons.Models.Billing;
using Calnorex.Commons.Models.Incidents;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Services.Incidents;
using Calnorex.Commons.Utils.Collections;

namespace Calnorex.Commons.Loading {

    /// <summary>
    /// Crea los incidentes generales del juego.
    /// </summary>
    public class IncidentsLoadingTask : BaseLoadingTask {
        
        public IncidentsLoadingTask(float weight = 1f) : base(weight) {}
        
        public override bool RequiresContext { get { return true; } }
        
        [Inject] private IIncidentService IncidentService { get; set; }
        
        /// <summary>
        /// Crea los incidentes generales del juego: información del sistema y de carga.
        /// </summary>
        public override IEnumerator Update() {
            // The method groups are passed rather than their results, so the service decides
            // whether and when each report is built. The strategy is the only difference in how
            // the two incidents are handled here.
            IncidentService.Save("system_info", GetSystemInfo, new IncidentStrategy(IncidentStrategies.Once));
            IncidentService.Save("load", GetLoadInfo, new IncidentStrategy(IncidentStrategies.Always));
            yield break;
        }
        
        /// <summary>
        /// Retorna un informe disponible sobre el sistema en el que se está corriendo el juego.
        /// </summary>
        protected virtual string GetSystemInfo() {
            var sb = new StringBuilder();
            sb.Append("Name:\t").AppendLine(SystemInfo.deviceName);
            sb.Append("Model:\t").AppendLine(SystemInfo.deviceModel);
            sb.Append("OS:\t").AppendLine(SystemInfo.operatingSystem);
            // Appends the core count in parentheses; for example, a type "X" with 8 cores gives
            // "Processor:\tX (8)".
            sb.Append("Processor:\t").Append(SystemInfo.processorType).Append(" (").Append(SystemInfo.processorCount).AppendLine(")");
            sb.Append("Memory:\t").Append(SystemInfo.systemMemorySize).AppendLine(" MB");
            // Graphics memory is appended with an " MB)" suffix inside the parentheses, unlike
            // system memory on the line before.
            sb.Append("Graphics:\t").Append(SystemInfo.graphicsDeviceName).Append(" (").Append(SystemInfo.graphicsMemorySize).AppendLine(" MB)");
            sb.Append("Unity:\t").AppendLine(Application.unityVersion);
            sb.Append("Market:\t").AppendLine(PaymentMethod.Native.Name);
            var ri = System.Globalization.RegionInfo.CurrentRegion;
            // When CurrentRegion is null, the Country line is left out and the report ends at
            // Market.
            if (ri != null) sb.Append("Country:\t").Append(ri.EnglishName).Append(" (").Append(ri.TwoLetterISORegionName).AppendLine(")");
            return sb.ToString();
        }
        
        /// <summary>
        /// Retorna un informe disponible sobre el juego y el dispositivo a nivel de carga.
        /// </summary>
        protected virtual string GetLoadInfo() {
            var sb = new StringBuilder();
            // The enum value is appended through its ToString, so the report shows its member
            // name.
            sb.Append("Internet:\t").Append(Application.internetReachability).AppendLine();
            sb.Append("Sequence:\t").Append(UserPrefs.Sequence).AppendLine();
            sb.Append("Synchronized:\t").Append(UserPrefs.Synchronized).AppendLine();
            sb.Append("ForceNextInit:\t").Append(UserPrefs.ForceNextInit).AppendLine();
            // ServerFlags is a collection, so it goes through the collections helper to produce a
            // single text value for the line.
            sb.Append("ServerFlags:\t").Append(CollectionsExtension.ToString<string>(UserPrefs.ServerFlags)).AppendLine();
            sb.Append("Version:\t").AppendLine(ProfileSettings.FullVersion);
            return sb.ToString();
        }
        
    }
    
}
