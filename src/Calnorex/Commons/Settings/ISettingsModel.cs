/*
 * Holds ISettings objects and returns one by its type T.
 */
namespace Calnorex.Commons.Settings
{
	public interface ISettingsModel
	{
		void AddSettings(ISettings settings);

		T GetSettings<T>() where T : ISettings;
	}
}
