/*
 * Base class for a HUD view of one resource owned by an actor. Subclasses supply a screen position
 * and a redraw in UpdateTo. When the view is updateable, the constructor assigns UpdateTo as the
 * resource's OnUpdate callback, replacing any earlier one.
 */
using UnityEngine;

namespace Calnorex.Game.HUD
{
    public abstract class ResourceView
    {
        public HUDResource Resource { get; protected set; }
        public Actor Parent { get; protected set; }
        public bool Updateable { get; private set; }

        public abstract Vector3 GetPosition ();

        public ResourceView (Actor parent, HUDResource resource, bool updateable = true)
        {
            Parent = parent;

            Resource = resource;
            Updateable = updateable;

            if (Updateable)
            {
                Resource.OnUpdate = UpdateTo;
            }
        }

        protected abstract void UpdateTo(int newValue);
    }
}
