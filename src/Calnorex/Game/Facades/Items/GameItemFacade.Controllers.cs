using Calnorex.Commons.Actors;
using Calnorex.Commons.Interaction;
using Calnorex.Game.Items;

namespace Calnorex.Game.Facades.Items
{
	/// <summary>
	/// The views of the placed items: their controllers, and how a tap on them is handled.
	/// </summary>
	public partial class GameItemFacade
	{
		/// <summary>
		/// Null when the item has no view.
		/// </summary>
		public IItemController GetItemControllerById (int id)
		{
			return ItemControllersMap.Instance.GetItemController (id);
		}

		/// <summary>
		/// Null when the item has no view.
		/// </summary>
		public InteractionStrategy GetItemInteractionStrategy (int id)
		{
			IItemController controller = GetItemControllerById (id);
			return controller != null ? controller.InteractionStrategy : null;
		}
	}
}
