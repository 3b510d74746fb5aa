/*
 * Reads and writes a single versioning data record, since neither method takes a key.
 */
#region

using Calnorex.Commons.Models.Backend;

#endregion

namespace Calnorex.Commons.Daos.Backend
{
    public interface IVersioningDao
    {
        VersioningData Get();

        void Set(VersioningData versioningData);
    }
}
