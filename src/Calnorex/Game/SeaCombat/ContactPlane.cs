/*
 * Intersects a fixed world plane with the camera ray through a screen point, giving the world
 * point that screen input touches.
 */
using UnityEngine;

namespace Calnorex.Game.SeaCombat {
    public class ContactPlane {
        private Plane plane;

        public ContactPlane(Vector3 normal, Vector3 position) {
            plane = new Plane(normal, position);
        }

        public bool Raycast(Camera cam, Vector3 screenPoint, out Vector3 contactPoint) {
            screenPoint.z = 0;

            var ray = cam.ScreenPointToRay(screenPoint);

            float distance = float.MaxValue;
            var touch = plane.Raycast(ray, out distance);
            // On a miss the out value is still assigned, as zero, and false is returned.
            contactPoint = Vector3.zero;

            if (touch) {
                contactPoint = ray.GetPoint(distance);
            }

            return touch;
        }
    }
}
