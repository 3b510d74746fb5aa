/*
 * Intersects camera rays cast from screen points with a fixed plane, given by a normal and a point
 * on it.
 */
using UnityEngine;

namespace Game.SeaCombat
{
    public class ContactPlane
    {
        private Plane plane;

        public ContactPlane(Vector3 normal, Vector3 position)
        {
            this.plane = new Plane(normal, position);
        }

        /// <summary>
        /// Returns false with Vector3.zero when the ray does not hit the plane, for example when it
        /// runs parallel to it.
        /// </summary>
        public bool Raycast(Camera cam, Vector3 screenPoint, out Vector3 contactPoint)
        {
            screenPoint.z = 0;
            Ray ray = cam.ScreenPointToRay(screenPoint);

            float dista = float.MaxValue;
            bool contact = this.plane.Raycast(ray, out dista);
            contactPoint = Vector3.zero;

            if (contact)
            {
                contactPoint = ray.GetPoint(dista);
            }

            return contact;
        }
    }
}
