using System.Collections.Generic;


using Calnorex.Commons.Models.Tutorials.Definitions;

namespace Calnorex.Commons.Settings
{
	/// <summary>
	/// 	Holder for tutorial settings.
	/// </summary>
	public class TutorialSettings : ISettings
	{
		private Dictionary<string, TutorialDefinition> definitions;
		
		/// <summary>
		/// The dictionary is kept as given, not copied, so later changes to it show up in lookups.
		/// </summary>
		public TutorialSettings(Dictionary<string, TutorialDefinition> definitions)
		{
			this.definitions = definitions;
		}
	
		/// <summary>
		/// 	Finds all definitions.
		/// </summary>
		/// <returns>	All definitions.</returns>
		public IEnumerable<TutorialDefinition> GetTutorialDefinitions()
		{
			return definitions.Values;
		}
		
		/// <summary>
		/// 	Finds a definition.
		/// </summary>
		/// <returns>	The definition if it exists, null otherwise.</returns>
		public TutorialDefinition GetTutorialDefinition(string name)
		{
			TutorialDefinition definition;
			// A null name throws from the dictionary instead of returning null.
			return definitions.TryGetValue(name, out definition) ? definition : null;
		}
	}
}
