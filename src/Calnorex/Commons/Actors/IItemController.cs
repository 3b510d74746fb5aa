/*
 * Extends the actor controller with an item id and with checks and actions for placing, moving,
 * activating, entering, upgrading and zooming to an item.
 */
using Calnorex.Commons.Geometry;

namespace Calnorex.Commons.Actors
{
    public interface IItemController : IActorController
    {
        int Id { get; }

        bool CanBePlaceAt(int itemCode, int x, int y);

        bool CanMoveItemTo(Index2 position);

        bool MoveTo(Index2 position);

        void Activate();

        void Enter();

        void Upgrade();

        void TransformedFrom(int code);

        float GetTargetZoom();
    }
}
