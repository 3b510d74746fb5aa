/*
 * Stores named boolean switches; Get returns a nullable bool, so a name can also have no value.
 */
#region


#endregion

namespace Calnorex.Commons.Daos.Switches
{
    public interface ISwitchDao
    {
        bool? Get(string name);

        void Insert(string name, bool value);

        void Delete(string name);

        void DeleteAll();
    }
}
