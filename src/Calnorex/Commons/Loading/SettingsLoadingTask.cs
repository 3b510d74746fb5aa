/*
 * Builds a new global SettingsModel. It reads lock, link and time-machine settings from prefs,
 * then executes each parser gathered by SetUp. SetUp must run before Update, which iterates the
 * parsers list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Links;
using Calnorex.Commons.Settings.Locks;
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Timers;

namespace Calnorex.Commons.Loading
{
	public abstract class SettingsLoadingTask : BaseLoadingTask
	{
		protected IList<ISettingsParser> parsers;
		
		public SettingsLoadingTask(float weight = 1f) : base(weight){
			if (SettingsModel.Instance != null)
			{
				// An existing model makes this task weightless, but Update has no early exit and
				// would replace that model.
				Weight = 0f;
			}
		}
		
		public override float Progress
		{
			get
			{
				if (IsCompleted) {
					return 1f;
				}
				else if (parsers != null && parsers.Count > 0)
				{
					float progress = 0;
					foreach (ISettingsParser parser in parsers)
					{
						if (parser.TotalObjects > 0)
						{
							// A parser with zero TotalObjects adds 0 but still counts in the
							// average. For example, 5 of 10 objects plus an empty parser gives
							// (0.5 + 0) / 2 = 0.25.
							progress += (float) parser.NumObjects / parser.TotalObjects;
						}
					}
					return progress / parsers.Count;
				}
				else
				{
					return 0;
				}
			}
		}
		
		protected abstract IEnumerable<ISettingsParser> GetParsers();
		
		protected abstract void OverrideMappers();
		
		public override void SetUp()
		{
			parsers = new List<ISettingsParser>();
			foreach (ISettingsParser parser in GetParsers())
			{
				parsers.Add(parser);
			}
			OverrideMappers();
		}
		
		protected virtual IEnumerable<ISettings> GetGobalSettings() {
			yield return new LockSettings();
			yield return new LinkSettings();
			yield return new TimeMachineSettings();
		}

		public override IEnumerator Update() 
		{
			SettingsModel.Instance = new SettingsModel();
			ParserContext ctx = new ParserContext();
			ParserContextHolder.Context = ctx;
			try
			{
				foreach (ISettings settings in GetGobalSettings())
				{
					SettingsModel.Instance.AddSettings(settings);
					yield return settings.ReadFromPrefs;
				}
				
				foreach (ISettingsParser parser in parsers)
				{
					yield return parser.Execute();
				}
			}
			finally
			{
				// Runs when the iterator finishes, throws or is disposed, so the shared parser
				// context never outlives the parse.
				ParserContextHolder.Context = null;
				if (!ctx.UpgradeDetected)
				{
					// When no upgrade was detected, the actual version is cleared and the bundle
					// version is recorded as the upgrade version.
					AppPrefs.ActualVersion = null;
					AppPrefs.UpgradeVersion = ProfileSettings.BundleVersion;
				}
			}
		}
	}
}
