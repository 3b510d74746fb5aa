using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.Profiles;
using UnityEngine;

namespace Calnorex.Commons.Loading
{
	public abstract partial class UpgradeSettingsLoadingTask
	{
		#region Upgrade download

		/// <summary>
		/// The settings of an upgrade, one zip a version, beside the backend.
		/// </summary>
		protected virtual string GetUpgradeUrl (Version version)
		{
			return ProfileSettings.BackendBaseUrl + "/upgrades/" + version + ".zip";
		}

		/// <summary>
		/// Downloads the upgrade's zip and unpacks it in its version's folder, where the settings
		/// parsers read it once it is the actual version. A forced upgrade asks for the internet
		/// until the download goes through; an unforced one gives up and plays on.
		/// </summary>
		protected IEnumerator UpgradeSettings (Version version, bool force)
		{
			running = true;
			try {
				while (true) {
					WWW download = new WWW (GetUpgradeUrl (version));
					yield return download;
					if (string.IsNullOrEmpty (download.error)) {
						Unzip (download.bytes, Path.Combine (ProfileSettings.UpgradesPath, version.ToString ()));
						AppPrefs.ActualVersion = version;
						log.InfoFormat ("Settings upgraded to version {0}", version);
						yield break;
					}
					log.WarnFormat ("Upgrade {0} not downloaded: {1}", version, download.error);
					IncidentService.Save ("upgrade_download", version + ": " + download.error);
					if (!force) {
						yield break;
					}
					bool retry = false;
					ShowInternetRequired (() => {
						retry = true;
					});
					while (!retry)
						yield return null;
				}
			} finally {
				running = false;
			}
		}

		private void Unzip (byte[] zip, string folder)
		{
			using (ZipArchive archive = new ZipArchive (new MemoryStream (zip))) {
				totalZipEntries = archive.Entries.Count;
				countZipEntries = 0;
				foreach (ZipArchiveEntry entry in archive.Entries) {
					string path = Path.Combine (folder, entry.FullName);
					if (entry.Name.Length > 0) {
						Directory.CreateDirectory (Path.GetDirectoryName (path));
						entry.ExtractToFile (path, true);
					}
					countZipEntries++;
				}
			}
		}

		#endregion
	}
}
