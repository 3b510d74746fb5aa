/*
 * Plays a numbered intro slideshow from slide 1 to LAST_SLIDE, each slide with a text animation, a
 * slide transition and a voice sound. Init fades out the loading bar, spawns the slide player and
 * settings button, starts music and shows the first slide. Later slides come from ShowNextSlide,
 * or from Updating once the sound ends and the slide player has called EnableInput. Resuming the
 * app opens a pause popup, and Removing destroys the spawned objects.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Utils.Unity;

using System;
public class IntroSlidesPopup : Popup
{
    public float fadeInDuration = 1f;
    public float fadeOutDuration = 0.5f;
    public float finalFadeOutDuration = 2f;
    public float loadingBarFadeOutTime = 0.5f;

    public IntroSlidesBack slides;

    public GameObject settingButton;

    private IntroSlidesBack slidesPlayer;

    private GameObject settings;

    private WorldSwitcher switcher;

    private PopupManager popupsManager;
    private SoundManager soundManager;
    private ApplicationManager applicationManager;

    public Animator buttonsAnimator;
    public Animator textsAnimator;
    public AnimatedAlphaRecursive skipContainer;

    private const string CONTAINER_PREFIX = "Slides/container";
    private const string SLIDE_PREFIX = "Slides/container/slide";

    /// <summary>
    /// isShowingSlide is true from ShowSlide until the slide player calls EnableInput; while it is
    /// set, both manual and automatic advancing are blocked.
    /// </summary>
    private bool isShowingSlide;
    private bool isShowingSkip;

    private bool isClosing;
    public bool Skipped;

    private Sound sound;

    private int currentSlide = 1;
    private const int LAST_SLIDE = 9;

    private bool closing;
    private bool paused;

    public IntroSlidesPopup()
    {
        BlockScreenTask = "InvisibleScreenBlocker";
        BlockScreen = true;
        CloseOnBackgroundClick = false;
        LayerType = PopupLayerType.UI_2D;
    }

    private bool isChanging
    {
        get { return isShowingSlide || isClosing; }
    }

    protected override void Init()
    {
        base.Init();

        // Every label under the slide container, inactive ones included, starts fully transparent.
        GameObject container = base.gameObject.GetGameObjectByName(CONTAINER_PREFIX);
        UILabel[] skipLabels = container.transform.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in skipLabels)
        {
            label.alpha = 0;
        }

        switcher = Context.Instance.GetObject<WorldSwitcher>();

        soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
        popupsManager = Context.Instance.GetObject<PopupManager>("popupManager");

        applicationManager = Context.Instance.GetObject<ApplicationManager>("applicationManager");
        // The resume handler is released again in Removing.
        applicationManager.applicationResumed += OnApplicationResumed;
        slidesPlayer = Instantiate(slides) as IntroSlidesBack;
        settings = Instantiate(settingButton) as GameObject;            
        settings.transform.AttachToParent(CameraControllerProxy.Instance.GetLayerManager().frontPanel.transform);
        settings.transform.localPosition = Vector3.zero;
        {
            var manager = Context.Instance.GetObject<SoundManager>("soundManager");
            manager.PlayMusic(103);                        
            RefreshLocalization();
            ShowFirst();
        }
    }

    protected override void Removing()
    {
        if (slidesPlayer != null)
        {
            UnityEngine.Object.Destroy(slidesPlayer.gameObject);
            slidesPlayer = null;
        }

        if (settings != null)
        {
            UnityEngine.Object.Destroy(settings);
            settings = null;
        }

        applicationManager.applicationResumed -= OnApplicationResumed;
	    base.Removing();
    }

    public override void OnEscapePressed() { }

    void OnApplicationResumed(object sender, EventArgs args)
    {
        // paused stops a second pause popup from stacking while one is open; OnPausePopupClosed
        // clears it.
        if (paused) return;
        
        PausePopup popup = popupsManager.Create<PausePopup>("PausePopup", null);
        popup.OnClosed = OnPausePopupClosed;

        popupsManager.Show(popup, PopupShowOption.OnTop);

        paused = true;
    }

    private void OnPausePopupClosed()
    {
        paused = false;
    }

    public void ShowNextSlide()
    {
        // Ignored during a slide transition or while popups are queued. Advancing from slide 9
        // gives 10, which is past LAST_SLIDE, so the popup closes instead of showing a slide.
        if (isChanging || popupsManager.HasQueuedPopups) return;

        currentSlide++;
        if (currentSlide > LAST_SLIDE)
        {
            Close();
        }
        else
        {
            ShowSlide();
        }
    }

    public void TryShowSkip()
    {
        if (isShowingSkip) return;   

        buttonsAnimator.Play("buttonsIn");
        isShowingSkip = true;
    }

    public override void Close()
    {
        // Close only flags closing and stops the current sound, and Updating turns the flag into
        // Skipped once no popups are queued. In this class, base.Close is reached only through
        // ForceClose.
        if (closing) return;
        closing = true;
        if (sound != null)
        {
            sound.Stop();
        }
    }

    public void ForceClose()
    {
        base.Close();
    }

    private void ShowFirst()
    {
        this.buttonsAnimator.Play("buttonsOff");
        this.DoTweenRecursive(CameraControllerProxy.Instance.GetLayerManager().tooltipsPanel.transform.FindChild("loading(Clone)").gameObject);
        this.ShowSlide();
    }
    
    /// <summary>
    /// Fades obj and every descendant to alpha 0 over loadingBarFadeOutTime. With a time of 0 or
    /// less it deactivates only obj and returns, which already hides its children.
    /// </summary>
    private void DoTweenRecursive(GameObject obj)
    {
        if (this.loadingBarFadeOutTime > 0f)
        {
            TweenAlpha tp = TweenAlpha.Begin(obj, this.loadingBarFadeOutTime, 0f);
            tp.ignoreTimeScale = false;
        }
        else
        {
            obj.SetActive(false);
            return;
        }
        
        foreach (Transform child in obj.transform)
        {
            this.DoTweenRecursive(child.gameObject);
        }
    }

    private void ShowSlide()
    {
        isShowingSlide = true;

        // Slide numbers are padded to two digits, so slide 3 plays the "texts03" animation.
        textsAnimator.Play("texts"+currentSlide.ToString().PadLeft(2, '0'));
        slidesPlayer.ShowSlide(currentSlide, EnableInput);

        StartCoroutine(PlayAudio(currentSlide));
    }

    /// <summary>
    /// Stops the previous slide's sound at once, waits 2 s, then plays "Slide" + index unless the
    /// show was skipped in the meantime.
    /// </summary>
    private IEnumerator PlayAudio(int index)
    {
        if (sound != null)
        {
            sound.Stop();
        }
        sound = null;
        // Have some delay to start sound related with fade time
        yield return new WaitForSeconds(2f);

        if (!Skipped)
            sound = soundManager.PlaySound("Slide" + index);
    }

    private void EnableInput()
    {
        isShowingSlide = false;
    }

    protected override void Updating()
    {
        base.Updating();

        // The first branch ends the show: Skipped stays true, which halts auto-advance and any
        // pending PlayAudio. Otherwise the next slide starts once the sound is complete and the
        // slide transition has ended.
        if (!Skipped && closing && !popupsManager.HasQueuedPopups)
        {
            closing = false;
            Skipped = true;
        }
        else if (!Skipped && sound != null && sound.IsCompleted() && !isShowingSlide)
        {
            ShowNextSlide();
        }
    }
}
