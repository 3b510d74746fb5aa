/*
 * Wheel-of-fortune popup for an arena opponent, which must be set before Init. Init resolves the
 * sound manager and arena facade and calls PlayWheel. PlayWheel fetches the wheel result, fills
 * four slot costs and icons, and starts Sort to spin to the winning slot. Sort eases the wheel to
 * a stop, playing a tick and an arrow swing at each slot boundary crossed, then closes the popup.
 * Close does nothing until the spin has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using Calnorex.Game.Models.Arena;
using Calnorex.Commons.Injection;
using Calnorex.Game.Facades.Arena;
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Utils.View;



public class FortuneWheelPopup: GamePopup
{
    public Transform Wheel;
    public Transform ArrowHolder;
    public UISprite[] costIcons;

    SoundManager soundManager;
    ArenaFacade arenaFacade;

    public ArenaPlayer opponent;
    private bool animationCompleted = false;
    private bool isArrowPlaying = false;

    public FortuneWheelPopup()
    {
        CloseButtonEnabled = false;
        BlockScreen = true;
    }

    protected override void Init()
    {
        base.Init();

        soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        arenaFacade = Context.Instance.GetObject<ArenaFacade>("arenaFacade");

        PlayWheel();
    }

    void PlayWheel()
    {                
        var wheelResult = arenaFacade.GetWheelOfFortune(opponent); 
        soundManager.PlaySound("WheelOfGloryVoice");
        RefreshInfo(wheelResult);

        StartCoroutine(Sort(wheelResult.WinnerIndex, LuckyIndex(wheelResult)));
    }

    /// <summary>
    /// Returns true when the winning slot is not the one with the highest chances. For example,
    /// chances 50, 30, 15, 5 with winner index 2 give 50 != 15, which is true, so the lucky shot
    /// voice plays.
    /// </summary>
    private bool LuckyIndex(WheelOfFortune wheelResult)
    {
        return wheelResult.Slots.Max(x => x.Chances) != wheelResult.Slots[wheelResult.WinnerIndex].Chances;        
    }

    private void RefreshInfo(WheelOfFortune wheelResult)
    {
        // Reads exactly four slots and four cost icons; the localized keys are cost1 to cost4.
        for (var i = 0; i < 4; i++)
        {
            var slot = wheelResult.Slots[i];
            SetReplaceValue(String.Format("cost{0}", i + 1), slot.Reward.quantity);
            NGUIUtils.ChangeSprite(costIcons[i], slot.Reward.atlasName, slot.Reward.iconName);
        }
        RefreshLocalization();
    }

    public IEnumerator Sort(int option, bool luckyShot)
    {
        // Each slot is a quarter turn. The spin is ten full turns plus option quarters plus a
        // jitter smaller than half a slot, so it stops inside the winning slot. For example,
        // option 2 gives 10.5 turns plus or minus at most 0.08.
        float totalTurns = 10 + (option * 0.25f) + UnityEngine.Random.Range(-0.08f, 0.08f);

        float turns = 0;
        
        while (turns < totalTurns)
        {
            // Slot boundaries lie at 0.125 + k * 0.25 turns. A change in this index between frames
            // means a boundary was crossed.
            var lastBar = (int)Mathf.Floor((turns - 0.125f) / 0.25f);

            // Speed is in turns per second. It eases from 4 down toward 0.05 as the spin
            // progresses, which slows the wheel near the end.
            var angularSpeed = Easing.Tween(4, 0.05f, turns / totalTurns, Easing.Float.EaseInCubic);

            // Clamping makes the last frame land exactly on totalTurns, which ends the loop.
            turns = Mathf.Clamp(turns + (angularSpeed * Time.deltaTime), 0, totalTurns);

            if (Mathf.Floor((turns - 0.125f) / 0.25f) != lastBar)
            {
                PlayTick();

                // Only one arrow swing runs at a time; ticks during a swing play sound only. Each
                // swing leg lasts from 0.02 s early in the spin up to 0.15 s near the end.
                if (!isArrowPlaying)
                {
                    isArrowPlaying = true;
                    StartCoroutine(PlayArrowMovement(Mathf.Lerp(0.02f, 0.15f, turns / totalTurns)));
                }

            }
            
                Wheel.rotation = Quaternion.Euler(0, 0, turns * 360);
            
            yield return null;
        }                       
        if(luckyShot)
            soundManager.PlaySound("LuckyShotVoice");
        // Set before the wait so the Close call below is let through.
        animationCompleted = true;
        yield return new WaitForSeconds(0.2f);
        Close();                
    }    
           
    void PlayTick()
    {
        soundManager.PlaySound("WoodClick", true);
    }
    
    /// <summary>
    /// Swings the arrow in three legs of totalTime each: from 0 to -6 degrees, from -6 to 6, then
    /// from 6 back to 0.
    /// </summary>
    IEnumerator PlayArrowMovement(float totalTime)
    {
        float elapasedTime = 0;
        while (elapasedTime < totalTime)
        {
            elapasedTime = Mathf.Clamp(elapasedTime + Time.deltaTime, 0, totalTime);
            var z = Easing.Tween(0, -6, elapasedTime / totalTime, Easing.Float.EaseNone);
            ArrowHolder.localRotation = Quaternion.Euler(0, 0, z);
            yield return null;
        }

        elapasedTime = 0;
        while (elapasedTime < totalTime)
        {
            elapasedTime = Mathf.Clamp(elapasedTime + Time.deltaTime, 0, totalTime);
            var z = Easing.Tween(-6, 6, elapasedTime / totalTime, Easing.Float.EaseNone);
            ArrowHolder.localRotation = Quaternion.Euler(0, 0, z);
            yield return null;
        }

        elapasedTime = 0;
        while (elapasedTime < totalTime)
        {
            elapasedTime = Mathf.Clamp(elapasedTime + Time.deltaTime, 0, totalTime);
            var z = Easing.Tween(6, 0, elapasedTime / totalTime, Easing.Float.EaseNone);
            ArrowHolder.localRotation = Quaternion.Euler(0, 0, z);
            yield return null;
        }

        isArrowPlaying = false;
    }

    /// <summary>
    /// Calls made before the spin completes are ignored, including presses from outside.
    /// </summary>
    public override void Close()
    {
        if(animationCompleted)
        {
            base.Close();            
        }
    }
}
