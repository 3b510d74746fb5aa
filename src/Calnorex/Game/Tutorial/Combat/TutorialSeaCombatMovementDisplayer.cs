/*
 * Cycles a screen target through a list of viewport positions, stepping to the next one every
 * delay seconds and wrapping back to the first. Init must run before Update or GetScreenPosition,
 * and it needs at least one position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Game.Tutorial.Combat
{
    public class TutorialSeaCombatMovementDisplayer : MonoBehaviour, IScreenTargetable
    {
        private Camera camera;
        private List<Vector3> positions;
        private int index;
        private Vector3 currentPos;
        private float delay;
        private float elapsedTime;

        public void Init(List<Vector3> positions, float delay)
        {
            camera = CameraControllerProxy.Instance.GetNGUI2DCamera();
            this.positions = positions;
            this.delay = delay;
            index = 0;
            currentPos = this.positions[index];
        }

        public Vector2 GetScreenPosition(Vector3 offset)
        {
            // Positions are viewport coordinates, running from 0 to 1 across the NGUI 2D camera,
            // and are converted to pixels here.
            return camera.ViewportToScreenPoint(currentPos + offset);
        }

        private void Update()
        {
            if (positions.Count > 1)
            {
                elapsedTime += Time.deltaTime;
                // Loops so a long frame can advance several steps: with delay 0.5 and 1.2 s
                // accumulated, it moves two positions and keeps 0.2.
                while (elapsedTime >= delay)
                {
                    if (++index >= positions.Count)
                        index = 0;

                    currentPos = positions[index];
                    elapsedTime -= delay;
                }
            }
        }
    }
}
