/*
 * Full-screen black overlay that fades an AnimatedAlpha between clear and opaque. The static
 * Create methods take the BlackFader component from the "Popups/BlackFader" prefab and start a
 * fade straight away. FadeIn runs alpha from 1 to 0 and FadeOut from 0 to 1, each defaulting to
 * half a second. Every fade is a coroutine that sets Fading while it runs, then calls onComplete
 * and, if asked, removes the fader.
 */
using System;
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Utils.Unity;

public class BlackFader : Actor {
    
    private const float DEFAULT_FADE_SECS = 0.5f;

    public AnimatedAlpha AlphaManager;

    public override bool RequiresContext { get { return false; } }

    public bool Fading { get; private set; }

    public static BlackFader Create()
    {
        GameObject instance = UnityUtils.LoadPrefab("Popups/BlackFader");
        BlackFader blackFader = instance.GetComponent<BlackFader>();
        return blackFader;
    }

    public static BlackFader CreateFadeOut(Action onComplete = null, bool selfDestroy = false){
        return CreateFadeOut(DEFAULT_FADE_SECS, onComplete, selfDestroy);
    }

    public static BlackFader CreateFadeOut(float secs, Action onComplete = null, bool selfDestroy = false){
        var fader = BlackFader.Create();
        fader.FadeOut(secs, onComplete, selfDestroy);
        return fader;
    }

    public static BlackFader CreateFadeIn(Action onComplete = null, bool selfDestroy = false){
        return CreateFadeIn(DEFAULT_FADE_SECS, onComplete, selfDestroy);
    }

    public static BlackFader CreateFadeIn(float secs, Action onComplete = null, bool selfDestroy = false){
        var fader = BlackFader.Create();
        fader.FadeIn(secs, onComplete, selfDestroy);
        return fader;
    }

    /// <summary>
    /// SetOn and SetOff jump straight to opaque or clear with no fade and leave Fading untouched.
    /// </summary>
    public void SetOn() {
        AlphaManager.alpha = 1f;
    }

    public void SetOff() {
        AlphaManager.alpha = 0f;
    }

    public void FadeIn(Action onComplete = null, bool selfDestroy = false) {
        FadeIn(DEFAULT_FADE_SECS, onComplete, selfDestroy);
    }

    public void FadeIn(float secs, Action onComplete = null, bool selfDestroy = false) {
        StartCoroutine(Fade(1f, 0f, secs, onComplete, selfDestroy));
    }

    public void FadeOut(Action onComplete = null, bool selfDestroy = false) {
        FadeOut(DEFAULT_FADE_SECS, onComplete, selfDestroy);
    }

    public void FadeOut(float secs, Action onComplete = null, bool selfDestroy = false){
        StartCoroutine(Fade(0f, 1f, secs, onComplete, selfDestroy));
    }

    /// <summary>
    /// Alpha is interpolated from elapsed over total time, one step per frame: for a 0.5 s fade-out
    /// at 0.25 s elapsed, alpha is 0.5. The assignment after the loop snaps to the exact target,
    /// since elapsed time rarely lands on totalSecs. With totalSecs of zero or less the loop is
    /// skipped, so alpha jumps to the target at once with no division.
    /// </summary>
    private IEnumerator Fade(float fromAlpha, float toAlpha, float totalSecs, Action onComplete, bool selfDestroy)
    {
        this.Fading = true;
        AlphaManager.alpha = fromAlpha;
        var elapsedTime = 0f;
        while(elapsedTime < totalSecs) {
            AlphaManager.alpha = Mathf.Lerp(fromAlpha, toAlpha, elapsedTime/totalSecs);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        AlphaManager.alpha = toAlpha;
        this.Fading = false;

        if (onComplete != null) {
            onComplete();
            onComplete = null;
        }
        // Removal comes after the callback, so onComplete still runs while the fader is alive.
        if (selfDestroy) {
            Remove();
        }
    }
}
