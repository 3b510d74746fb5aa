/*
 * Switches to the world whose id was given at construction, then yields once before the task ends.
 */
using System.Collections;

using Calnorex.Commons.Actors;
using Calnorex.Commons.Loading;

namespace Calnorex.Game.Loading
{
	public class LoadWorldLoadingTask: BaseLoadingTask
	{
		#region Private fields
		/// <summary>
		/// Set once by the constructor and passed unchanged to SwitchTo; null or unknown ids are
		/// not checked here.
		/// </summary>
		private string worldId;
		#endregion

		#region Constructors
		public LoadWorldLoadingTask(string worldId) : base(1.0f)
		{
			this.worldId = worldId;
		}
		#endregion

		#region Protected properties overrides BaseLoadingTask
		public override bool RequiresContext => true;
		#endregion

		#region Private properties
		[Inject] private WorldSwitcher WorldSwitcher { get; set; }
		#endregion

		#region Other methods
		public override IEnumerator Update()
		{
			this.WorldSwitcher.SwitchTo(this.worldId);
			yield return null;
		}
		#endregion
	}
}
