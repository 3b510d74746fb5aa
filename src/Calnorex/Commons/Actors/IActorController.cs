/*
 * Contract for a controller that places an actor in a Unity scene. It takes an id, an event
 * manager and a view, and reads or moves the actor's position by vector, tile position or grid
 * index.
 */
#region

using Calnorex.Commons.Events;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Models.Grids;
using UnityEngine;

#endregion

namespace Calnorex.Commons.Actors
{
    public interface IActorController
    {
        bool Initialized { get; }

        void SetId(int id);

        /// <summary>
        /// Write-only, so callers can assign the event manager but cannot read it back through this
        /// interface.
        /// </summary>
        BasicEventManager EventManager { set; }

        Vector3 Center { get; }

        Transform CenterAnchor { get; }

        Transform Anchor { get; }

        void SetView(ActorViewController newView);

        void SetVisible(bool visible);

        Vector3 GetPosition();

        void AddPosition(Vector3 newPosition);

        void SetPosition(Vector3 newPos);

        void SetPosition(TilePosition newPos);

        void SetPosition(Index2 newPos);

        int Width { get; }
        int Depth { get; }
        int X { get; }
        int Y { get; }

        InteractionStrategy InteractionStrategy { get; set; }
    }
}
