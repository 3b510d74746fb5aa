using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Models.Views.Definitions;

namespace Calnorex.Game.Characters.Controller
{
    /// <summary>
    /// Controller of a character that walks and turns: its view gets the anchors of its view
    /// definition, and it turns to face a point or a direction on the ground, at once or over a
    /// few frames.
    /// </summary>
    public class AvatarController : ActorController
    {
        /// <summary>
        /// Degrees turned per second when the turn is animated.
        /// </summary>
        protected const float TURN_SPEED = 540f;

        private Quaternion targetRotation;
        private bool turning;

        public override void SetView(ActorViewController newView, float? scale)
        {
            SetView(newView, null, scale);
        }

        public void SetView(ActorViewController newView, List<ViewAnchorDefinition> anchors)
        {
            SetView(newView, anchors, null);
        }

        /// <summary>
        /// Shows that view, scaled by the factor given, with anchors made from the definitions.
        /// </summary>
        public virtual void SetView(ActorViewController newView, List<ViewAnchorDefinition> anchors, float? scale)
        {
            base.SetView(newView, scale);
            if (newView != null && anchors != null)
            {
                newView.SetAnchorsDef(anchors);
            }
        }

        /// <summary>
        /// Turns to face the point, level with the ground.
        /// </summary>
        public void LookAtPosition(Vector3 position, bool animated)
        {
            LookAtDirection(position - GetPosition(), animated);
        }

        /// <summary>
        /// Turns to face the direction, level with the ground; no direction leaves it as it is.
        /// </summary>
        public void LookAtDirection(Vector3 direction, bool animated)
        {
            direction.y = 0f;
            if (direction.sqrMagnitude < 1e-6f)
            {
                return;
            }
            targetRotation = Quaternion.LookRotation(direction);
            turning = animated;
            if (!animated)
            {
                transform.rotation = targetRotation;
            }
        }

        protected override void Updating()
        {
            base.Updating();
            if (turning)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, TURN_SPEED * Time.deltaTime);
                turning = transform.rotation != targetRotation;
            }
        }
    }
}
