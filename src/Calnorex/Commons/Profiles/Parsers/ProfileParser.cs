using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using UnityEngine;
using Calnorex.Commons.Settings;

namespace Calnorex.Commons.Profiles.Parsers
{
    /// <summary>
    /// Reads the profile files in order, one a step, into Data; a key of a later file replaces the
    /// same key of an earlier one. The files have the format of the local properties.
    /// </summary>
    public class ProfileParser
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IEnumerable<string> filenames;

        public ProfileParser(IEnumerable<string> filenames)
        {
            this.filenames = filenames;
            Data = new ProfileData();
        }

        public ProfileData Data { get; private set; }

        /// <summary>
        /// Throws when a file is missing, so that the profile is not taken as loaded.
        /// </summary>
        public IEnumerator Parse()
        {
            foreach (string filename in filenames)
            {
                TextAsset asset = Resources.Load<TextAsset>(filename);
                if (asset == null)
                {
                    throw new FileNotFoundException("Profile file not found in resources", filename);
                }
                log.DebugFormat("Reading profile file {0}", filename);
                foreach (var pair in LocalProperties.Parse(asset.text))
                {
                    Data[pair.Key] = pair.Value;
                }
                yield return null;
            }
        }
    }
}
