/*
 * Reads local properties from Data/local.properties. The container properties come from the
 * JavaScript connector when external calls are available, and from the base task otherwise.
 */
using Calnorex.Commons.Backend.JavaScript;
using Calnorex.Commons.Loading;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Threading;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.Loading
{
	public class GameLocalPropertiesLoadingTask: LocalPropertiesLoadingTask
	{
		#region Constructors
		public GameLocalPropertiesLoadingTask(float weight = 1.0f)
			: base(weight)
		{}
		#endregion

		#region Methods implemented LocalPropertiesLoadingTask
		protected override string Path
			=> "Data/local.properties";

		protected override AsyncResult<JSONObject> GetContainerProperties()
		{
			// When external calls work, a GameJavaScriptConnector component is created and asked
			// for the properties, whose async result is returned as is.
			if (JavaScriptConnector.ExternalCallAvailable)
			{
				GameJavaScriptConnector connector = MonoBehaviourFactory.Create<GameJavaScriptConnector>(true);
				return connector.GetLocalProperties();
			}
			return base.GetContainerProperties();
		}
		#endregion
	}
}
