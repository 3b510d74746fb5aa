using System.Collections;
using System.IO;
using System.Text;

using log4net;
using log4net.Config;
using UnityEngine;

using Calnorex.Commons.Profiles;

namespace Calnorex.Commons.Loading
{
	/// <summary>
	/// Configures log4net from the XML file of the current profile in the resources.
	/// </summary>
	public abstract class ConfigLogLoadingTask : BaseLoadingTask
	{
		/// <summary>
		/// Static, so logging is configured once per process; later tasks weigh 0.
		/// </summary>
		protected static bool done = false;

		public ConfigLogLoadingTask(float weight = 1f) : base(weight)
		{
			if (done)
			{
				Weight = 0f;
			}
		}

		/// <summary>
		/// Resource path of the profile's log4net configuration, without extension.
		/// </summary>
		public abstract string GetFilename(Profile profile);

		public override IEnumerator Update()
		{
			if (done)
			{
				yield break;
			}
			string filename = GetFilename(ProfileSettings.CurrentProfile);
			TextAsset config = Resources.Load<TextAsset>(filename);
			if (config == null)
			{
				throw new FileNotFoundException("Log configuration not found in the resources", filename);
			}
			using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(config.text)))
			{
				XmlConfigurator.Configure(LogManager.GetRepository(), stream);
			}
			log.InfoFormat("Logging configured from {0}", filename);
			done = true;
		}
	}
}
