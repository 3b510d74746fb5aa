/*
 * Game loading task container that stores the callback given to its constructor and sets
 * MaxFrameTime to 0.25.
 */
using System;

using Calnorex.Commons.Loading;

namespace Calnorex.Game.Loading
{
	public class GameLoadingTaskContainer: LoadingTaskContainer
	{
		#region Constructors
		public GameLoadingTaskContainer(Action callback)
		{
			this.callback = callback;
		}
		#endregion

		#region Protected properties
		protected override float MaxFrameTime => 0.25f;
		#endregion
	}
}
