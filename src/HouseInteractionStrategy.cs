/*
 * On tap, a house that is producing focuses the camera and shows its context menu; otherwise the
 * controller, cast to HouseBuildingController, handles the tap itself.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Interaction;


    public class HouseInteractionStrategy : TownInteractionStrategy
    {
        public HouseInteractionStrategy()
        {
        }

        protected override void DoTap(ICameraController3D cameraController)
        {
            if (Controller.IsProducing)
            {
                FocusAndShowContext();
            }
            else
            {
                Enter();
            }
        }

        private void Enter()
        {
            ((HouseBuildingController) Controller).Tap();
        }
    }
