/*
 * Immutable data for one walk target: the position, the facing, the speed, the animation to play
 * while heading there, and a curve name, where an empty name makes WalkSubTask use its default
 * curve.
 */
using UnityEngine;

namespace Calnorex.Game.Tasks.Combat
{
    public class WalkPathNode
    {
        public WalkPathNode(Vector3 position, Quaternion orientation, float speed, string animationName, string curve = "")
        {
            this.Position = position;
            this.Orientation = orientation;
            this.Speed = speed;
            this.AnimationName = animationName;
            this.Curve = curve;
        }

        public Vector3 Position { get; private set; }

        public Quaternion Orientation { get; private set; }

        public float Speed { get; private set; }

        public string AnimationName { get; private set; }

        public string Curve { get; private set; }
    }
}
