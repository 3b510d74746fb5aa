using System;
using System.Collections.Generic;
using log4net;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// What the parsers of one settings load share: the model they fill, a log, and a stack on
	/// which results are handed from one step to the next (a value a parser yields is pushed
	/// there; see SettingsParserExtensions.Execute).
	/// </summary>
	public class ParserContext
	{
		private readonly Stack<object> results = new Stack<object>();

		public ParserContext()
		{
			SettingsModel = Calnorex.Commons.Settings.SettingsModel.Instance;
			Log = LogManager.GetLogger(typeof(ParserContext));
		}

		public SettingsModel SettingsModel { get; private set; }

		public ILog Log { get; private set; }

		/// <summary>
		/// Set when the settings came from a downloaded upgrade, so that the loading task keeps
		/// the upgrade's version.
		/// </summary>
		public bool UpgradeDetected { get; set; }

		/// <summary>
		/// The settings added last; setting it adds them to the model.
		/// </summary>
		public ISettings Settings
		{
			get { return last; }
			set
			{
				last = value;
				SettingsModel.AddSettings(value);
			}
		}

		private ISettings last;

		/// <summary>
		/// Adds settings to the model under another class than their own.
		/// </summary>
		public void Add(Type type, ISettings settings)
		{
			last = settings;
			SettingsModel.AddSettings(type, settings);
		}

		public void Push(object result)
		{
			results.Push(result);
		}

		public object Pop()
		{
			return results.Pop();
		}
	}
}
