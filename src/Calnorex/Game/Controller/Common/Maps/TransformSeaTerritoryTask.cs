using UnityEngine;

namespace Calnorex.Game.Controller.Common.Maps
{
    /// <summary>
    /// The values of the "TransformSeaTerritory" task, run when a sea route comes into view: the
    /// route's path, tinted from its hidden color to white, with the map's camera held still
    /// meanwhile; the route's center and the camera's speed for the camera to go there.
    /// </summary>
    public class TransformSeaTerritoryTask
    {
        public TransformSeaTerritoryTask(UISprite path, Vector3 center, ICameraController camera, float cameraSpeed)
        {
            Path = path;
            Center = center;
            Camera = camera;
            CameraSpeed = cameraSpeed;
            From = path.color;
            To = Color.white;
        }

        public UISprite Path { get; private set; }
        public Vector3 Center { get; private set; }
        public ICameraController Camera { get; private set; }
        public float CameraSpeed { get; private set; }
        public Color From { get; private set; }
        public Color To { get; private set; }
    }
}
