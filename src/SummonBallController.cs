/*
 * Opens the summon ball feature and plays the purchase cinematic. Enter chooses one of three
 * outcomes: a locked-feature popup showing territory progress, an immediate tutorial purchase, or
 * the shop popup, whose buy callback purchases with the "default" method. The purchase result
 * comes back asynchronously through a facade callback. On success, a coroutine fades out, hides
 * the world and HUD behind the cinematic, then restores them and dispatches an animation-ended
 * event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Animation;
using Calnorex.Commons.Facades.Counters;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Popups;
using Calnorex.Game.Facades.SummonBalls;
using Calnorex.Game.Models.Counters;
using Calnorex.Game.Popups;
using Calnorex.Game.SummonBalls;

public class SummonBallController : BaseController
{
    /// <summary>
    /// The ball code and buy method used for the free purchase made when the tutorial has not been
    /// completed.
    /// </summary>
    private const int TutorialSummonBallCode = 5809;
    private const string TutorialBuyMethodName = "tutorial";

    private SummonBallFacade SummonBallFacade { get; set; }
    private GamePopupManager PopupManager { get; set; }
    private SoundManager SoundManager { get; set; }
    private InteractionManager InteractionManager { get; set; }
    private WorldSwitcher WorldSwitcher { get; set; }
    private CounterFacade CounterFacade { get; set; }

    public bool IsEnabled()
    {
        return SummonBallFacade.IsEnabled();
    }

    /// <summary>
    /// Returns the popup that was shown, or null when the tutorial purchase runs instead.
    /// </summary>
    public Popup Enter()
    {
        if (SummonBallFacade.IsUnlocked())
        {
            if (SummonBallFacade.IsTutorialDone())
            {
                var summonBallsPopup = PopupManager.Create<SummonBallsPopup>(
                    "SummonBalls/SummonBallsPopup");
                summonBallsPopup.OnBuy = (
                    (ballCode) =>
                    {
                        OnBuySummonBall(ballCode, "default");
                    });
                summonBallsPopup.SetupData(
                    SummonBallFacade.GetSummonBallsInfo(), 
                    (float)(SummonBallFacade.GetRemainingTime().Value.TotalSeconds));
                PopupManager.Show(summonBallsPopup);

                return (Popup)(summonBallsPopup);
            }

            // Until the tutorial is done, no shop is shown and the tutorial ball is bought
            // directly.
            OnBuySummonBall(TutorialSummonBallCode, TutorialBuyMethodName);

            return null;
        }
        else
        {
            var lockedFeaturesPopup = PopupManager.Create<LockedFeaturesPopup>("lockedFeaturesPopup");
            lockedFeaturesPopup.Features = "SummonBalls";

            int territoriesQuantity = CounterFacade.GetValue(CounterCodes.OwnedTerritories);
            // Fills the Total and Current placeholders; for example, 5 required territories and 3
            // owned show progress of 3 out of 5.
            lockedFeaturesPopup.SetReplaceValue("Total", SummonBallFacade.GetUnlockRequiredTerritories());
            lockedFeaturesPopup.SetReplaceValue("Current", territoriesQuantity); 
            
            PopupManager.Show(lockedFeaturesPopup);
            return lockedFeaturesPopup;
        }
    }

    private void OnBuySummonBall(int ballCode, string buyMethod)
    {
        // The ballCode is captured in the callback so the result handler knows which ball was
        // bought.
        SummonBallFacade.TryBuySummonBall(
            ballCode,
            buyMethod,
            (success, rewards) =>
            {
                OnSummonBallBought(success, ballCode, rewards);
            });
    }

    private void OnSummonBallBought(bool success, int ballCode, IList<int> rewards)
    {
        log.InfoFormat("Buy Summon ball {0} success: {1}", ballCode, success);

        // A failed purchase is only logged; no popup or cinematic follows.
        if (success)
        {
            StartCoroutine(
                ShowingSummonBallCinematic(ballCode, rewards));
        }
    }

    public IEnumerator ShowingSummonBallCinematic(int ballCode, IList<int> rewards)
    {
        // Input stays locked for the whole sequence and goes back to the default filter only after
        // the final fade-in.
        InteractionManager.SetInteractionFilter(InteractionFilter.LockAllFilter());

        var fader = BlackFader.CreateFadeOut(null);
        // The screen is fully black before the background is hidden, so the switch is not visible
        // to the player.
        while (fader.Fading)
        {
            yield return null;
        }
        SetBackroundEnable(false);

        SoundManager.PauseMusic();
        SummonBallInfo summonBallInfo = SummonBallFacade.GetSummonBallInfo(ballCode);
        var summonBallCiematic = CinematicManager.LoadCinematic(
            new SummonBallsCinematicInfo("GamePrefabs/SummonBalls/SummonBallsCinematic", summonBallInfo, rewards));

        // The loop waits while Loading is false, then removes the fader to reveal the cinematic.
        while (!summonBallCiematic.Loading)
        {
            yield return null;
        }
        fader.Remove(1);

        while (!summonBallCiematic.Completed)
        {
            yield return null;
        }
        fader = BlackFader.CreateFadeIn(null, true);
        // Waiting one end-of-frame lets the new fade-in cover the screen before the camera, HUD
        // and music return.
        yield return new WaitForEndOfFrame();
        SetBackroundEnable(true);
        SoundManager.ResumeMusic();

        while (fader.Fading)
        {
            yield return null;
        }
        InteractionManager.SetInteractionFilter(InteractionFilter.DefaultFilter());

        // Listeners can tell the presentation has finished by the "SummonBallPresentation" name.
        EventManager.Dispatch(this, new AnimationEndedEventArgs("SummonBallPresentation"));
    }

    /// <summary>
    /// Switches the current world's camera, the current HUD object and both NGUI cameras on or off
    /// together; passing false leaves only the cinematic rendering.
    /// </summary>
    private void SetBackroundEnable(bool enable)
    {
        WorldSwitcher.CurrentWorld.GetCamera().GetCamera().gameObject.SetActive(enable);
        WorldSwitcher.CurrentHud.GetGameObject().SetActive(enable);
        CameraControllerProxy.Instance.GetNGUI2DCamera().enabled = enable;
        CameraControllerProxy.Instance.GetNGUI3DCamera().enabled = enable;
    }
}
