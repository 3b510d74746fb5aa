/*
 * Supplies the UI skins loading task with a parser rooted at Data/skins; the rest of the loading
 * comes from the base task.
 */
using Calnorex.Commons.Loading;
using Calnorex.Commons.Skins.Parsers;

namespace Calnorex.Game.Loading
{
	public class GameUISkinsLoadingTask: UISkinsLoadingTask
	{
		#region Constructors
		public GameUISkinsLoadingTask()
		{ }
		#endregion

		#region Methods overrides
		protected override UISkinsParser GetParser()
		{
			return new UISkinsParser("Data/skins");
		}
		#endregion
	}
}
