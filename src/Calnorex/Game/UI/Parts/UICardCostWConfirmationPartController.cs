/*
 * Adds an optional two-step purchase to the cost part: a button press only sets a flag, and Update
 * turns that flag into state changes each frame. In the idle state a press applies the purchase at
 * once unless the user's preference asks for confirmation; then the button pulses and shows the
 * confirm label. A second press in that state applies and returns to idle. Init always resets to
 * idle.
 */
using UnityEngine;
using Calnorex.Commons.Models.Preferences;
using Calnorex.Commons.UI.Parts;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.UI.Parts.Cards;

namespace Calnorex.Game.UI.Parts
{
    public class UICardCostWConfirmationPartController : UICardCostPartController
    {
        public UILabel confirmLabel, deployLabel;
        /// <summary>
        /// Starts as IDLE, the enum's default value, and Init sets IDLE again.
        /// </summary>
        private buttonState currentState;

        public SelectorItemView ItemView;

        /// <summary>
        /// Set by the button callback and cleared in every Update, so a press counts for one frame
        /// only.
        /// </summary>
        private bool buttonPressed;

        private enum buttonState
        {
            IDLE, SHOWING_CONFIRMATION
        }

        /// <summary>
        /// The click handler does not act itself; Update handles the press on the next frame.
        /// </summary>
        public void OnBuyPressed()
        {
            buttonPressed = true;
        }
                
        public override void Init(IUIPartModel model)
        {
            base.Init(model);
            // Resets the labels and stops the pulse, so a reused card starts out of the
            // confirmation state.
            ChangeToIdle();
        }

        public void Update()
        {
            if (currentState == buttonState.IDLE)
                StateIdle();
            else if (currentState == buttonState.SHOWING_CONFIRMATION)
                StateShowingConfirmation();
        }

        //
        //  Handler for the "idle" state.
        //
        //  If the user wants a confirmation before spending coins, show it first; otherwise apply right away
        //
        private void StateIdle()
        {
            if (buttonPressed)
            {
                if (UserPrefs.UseSpendCoinsConfirmation)
                {
                    currentState = buttonState.SHOWING_CONFIRMATION;
                    ShowConfirmationFx();
                }
                else
                {
                    Apply();
                }
            }
            // Cleared even when not pressed, so no press carries over to a later frame.
            buttonPressed = false;
        }

        //
        //  State Handler for SHOWING_CONFIRMATION
        //
        private void StateShowingConfirmation()
        {
            if (buttonPressed)      //  If user clicked the Deploy button
            {
                Apply();            //  Lets go
                ChangeToIdle();
            }
            buttonPressed = false;
        }

        //  Change current state to IDLE
        private void ChangeToIdle()
        {
            currentState = buttonState.IDLE;
            HideConfirmationFx();
            confirmLabel.gameObject.SetActive(false);
            deployLabel.gameObject.SetActive(true);
        }

        private void Apply()
        {
            // Without an assigned ItemView the purchase does nothing, but the state still returns
            // to idle.
            if (ItemView != null)
                ItemView.Apply();
        }
        
        //  Show FX
        private void ShowConfirmationFx()
        {
            // The pulse comes from the TweenScale on the child named "btnBuyAndDeploy", which must
            // exist under this object.
            UnityUtils.GetComponentInChildren<TweenScale>(gameObject,"btnBuyAndDeploy").enabled = true;
            confirmLabel.gameObject.SetActive(true);
            deployLabel.gameObject.SetActive(false);
        }

        //  Hide FX
        private void HideConfirmationFx()
        {
            UnityUtils.GetComponentInChildren<TweenScale>(gameObject,"btnBuyAndDeploy").enabled = false;
            confirmLabel.gameObject.SetActive(false);
            deployLabel.gameObject.SetActive(true);
        }
    }
}
