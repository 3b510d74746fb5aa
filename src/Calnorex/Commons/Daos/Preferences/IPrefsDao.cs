/*
 * String key-value store for preferences, read with GetValue and written with Save.
 */
namespace Calnorex.Commons.Daos.Preferences
{
    public interface IPrefsDao
    {
        string GetValue(string key);

        void Save(string key, string value);
    }
}
