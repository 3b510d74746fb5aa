/*
 * String key-value store with get, save and delete-all.
 */
namespace Calnorex.Game.Daos.Users
{
	public interface IUserInfoDao
	{
		string GetValue (string key);

		void Save(string key, string value);

		void DeleteAll ();
	}
}
