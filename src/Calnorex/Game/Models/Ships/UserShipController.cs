/*
 * Player-driven ship steering. Init must run before UpdateBehaviour, because it fetches the input
 * facade from the context. While input is enabled and exactly one finger is down, each update
 * projects the finger onto a horizontal plane, points the ship toward that spot and shows a target
 * marker. Once the ship faces its set direction, the marker is hidden. Destroy removes the marker.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Unity;
using Calnorex.Game.SeaCombat;

namespace Calnorex.Game.Models.Ships
{
    public class UserShipController : IShipAI
    {
        public bool UserInputEnabled;

        public BaseShipController shipController {get; set;}

        protected InputFacade inputFacade;

        protected ContactPlane contactPlane;

        private GameObject targetMark;

        public UserShipController()
        {
            // The plane's normal is up and it passes through height 1.7; ShowTarget places the
            // marker at that same height.
            this.contactPlane = new ContactPlane(Vector3.up, Vector3.up * 1.7f);
        }

        public void Init()
        {
            // Until Init has run, inputFacade is null.
            this.inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
        }


        private void ShowTarget(Vector3 position)
        {
            // The marker is created on first use only; after that it is shown and hidden rather
            // than recreated.
            if (this.targetMark == null)
            {
                targetMark = Instantiator.Instance.Create<GameObject>(
                AssetsManager.LoadPrefab<GameObject>("GamePrefabs/SeaCombat/FX/targetFX"), "seaCombat");
            }

            if (!targetMark.activeSelf)
            {
                targetMark.SetActive(true);
            }

            position.y = 1.7f;
            targetMark.transform.position = position;
        }

        private void HideTarget()
        {
            if (targetMark != null && targetMark.activeSelf)
            {
                targetMark.SetActive(false);
            }
        }


        public void UpdateBehaviour()
        {
            // More than one finger, or disabled input, falls through to the hide check instead of
            // steering.
            if (this.UserInputEnabled && this.inputFacade.ActiveFingersCount == 1)
            {
                Vector3 target;

                if (contactPlane.Raycast(CameraControllerProxy.Instance.GetCamera(), inputFacade.AverageActiveFingersPosition(), out target))
                {
                    // The direction is normalized here, which keeps the dot product in the else
                    // branch comparable to 1.
                    shipController.currentDirection = Vector3.Normalize(target - shipController.Position);
                }

                ShowTarget(target);
            }
            else
            {
                // For unit vectors, a dot product within 0.01 of 1 means the heading is within
                // about 8 degrees of the target direction (acos 0.99 ≈ 8.1°), and only then is the
                // marker hidden.
                if (Mathf.Abs(Vector3.Dot(this.shipController.transform.forward, shipController.currentDirection) - 1) < 0.01f)
                {
                    HideTarget();
                }
            }

            
        }


        public void Destroy()
        {
            if (targetMark != null)
            {
                UnityEngine.GameObject.Destroy(targetMark);
                // Nulling the reference lets a later ShowTarget create a new marker.
                targetMark = null;
            }

        }

     }
}
