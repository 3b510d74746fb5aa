/*
 * Loads an XML settings document, turns it into a DTO of type T, and passes that DTO to a
 * subclass's Map step. All three stages run inside one enumerator that yields between them, so the
 * caller can spread the work over several steps. Load picks the source in a fixed order: an update
 * folder, then an upgrade folder, then bundled resources.
 */
using System.Collections;
using System.IO;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using Calnorex.Commons.Utils.Xml;

namespace Calnorex.Commons.Settings.Parsers
{
	public abstract class BaseSettingsParser<T> : BaseXmlParser<T>, ISettingsParser
	{
		protected string path;
		
		public BaseSettingsParser(string path)
		{
			this.path = path;
		}
 
        public int NumObjects
        {
            get;
            set;
        }

        public int TotalObjects
        {
            get;
            set;
        }

		/// <summary>
		/// Each `yield return null` marks a step boundary for the caller. Map's own yields are
		/// passed through unchanged, so the subclass decides how finely its work is split.
		/// </summary>
		public IEnumerator Parse(ParserContext context) 
		{
			// The order matters: Deserialize takes no input, so it depends on what Load has just
			// loaded.
			Load();
			yield return null;

			T dto = Deserialize();
			yield return null;

			IEnumerator mapEnum = Map(dto, context);
			while (mapEnum.MoveNext()) {
				yield return mapEnum.Current;
			}
		}
		
		protected abstract IEnumerator Map(T dto, ParserContext context);

		protected virtual void Load()
		{
			// The update copy wins when UpdateVersion is positive and the file exists. For
			// example, path "settings/counters" with version 3 gives UpdatesPath/3/counters.xml.
			if (AppPrefs.UpdateVersion > 0)
			{
				var filename = Path.GetFileName(this.path) + ".xml";
				var path = Path.Combine(ProfileSettings.UpdatesPath, AppPrefs.UpdateVersion + "/" + filename);

				if (File.Exists(path))
				{
					LoadFromFileSystem(path);
					return;
				}
			}

			// The upgrade folder is tried only when the running version is newer than the bundled
			// one.
			if (AppPrefs.ActualVersion > ProfileSettings.BundleVersion) 
			{
				var filename = Path.GetFileName(this.path) + ".xml";
				var serverPath =  Path.Combine(ProfileSettings.UpgradesPath, AppPrefs.ActualVersion + "/" + filename);

				if (File.Exists(serverPath))
				{
					LoadFromFileSystem(serverPath);
					return;
				}
			}

			// When neither folder has the file, the bundled resource at the original path is used.
			LoadFromResources (this.path, ".xml");
		}
	}
}
