/*
 * Plays an intro slideshow: Init hides every slide label, resolves services, instantiates the
 * slides player and shows slide 1. Each slide starts a text animation, a player transition that
 * calls EnableInput when it ends, and a voice clip two seconds later; Updating advances once that
 * clip completes, and the step past the last slide closes the popup. An application resume halts
 * auto-advance behind a pause popup, and Close stops the current clip only once.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Services.Tracking;
using Calnorex.Commons.Utils.Unity;

public class SlidesPopup : Popup {

	private const string CONTAINER_PREFIX = "Slides/container";
	private const string SLIDE_PREFIX = "Slides/container/slide";

	public IntroSlidesBack slides;
	public Animator buttonsAnimator, textsAnimator;
	public AnimatedAlphaRecursive skipContainer;
	public int slidesCount;
	public string voiceSoundPath;

	private bool isShowingSlide, isShowingSkip, isClosing, paused;
	private int currentSlide = 1;
	private IntroSlidesBack slidesPlayer;
	private PopupManager popupsManager;
	private SoundManager soundManager;
	private ApplicationManager applicationManager;
	private ITrackingService trackingService;
	private Sound sound;
	public bool Skipped;
	private bool closing = false;
	public float loadingBarFadeOutTime = 0.5f;


	public SlidesPopup() {
		this.BlockScreenTask = "InvisibleScreenBlocker";
		this.BlockScreen = true;
		this.CloseOnBackgroundClick = false;
		this.LayerType = PopupLayerType.UI_2D;
	}

	/// <summary>
	/// True while a slide transition runs (isShowingSlide is cleared only by EnableInput) or while
	/// isClosing is set; ShowNextSlide ignores calls meanwhile.
	/// </summary>
	private bool isChanging {
		get {
			return isShowingSlide || isClosing;
		}
	}

	
	protected virtual bool IsSkipEnabled {
		get {
			return true;
		}
	}

	protected override void Init() {
		base.Init();

		GameObject container = UnityUtils.GetGameObjectByName(gameObject, CONTAINER_PREFIX);
		// Passing true includes inactive labels, so every slide text starts fully transparent.
		UILabel[] labels = container.transform.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel label in labels) {
			label.alpha = 0f;
		}

		soundManager = Context.Instance.GetObject<SoundManager>(ObjectsIDS.soundManager);
		popupsManager = Context.Instance.GetObject<PopupManager>(ObjectsIDS.popupManager);
		trackingService = Context.Instance.GetObject<TrackingService>(ObjectsIDS.trackingService);
		applicationManager = Context.Instance.GetObject<ApplicationManager>(ObjectsIDS.applicationManager);
		// Unsubscribed in Removing; without that the handler would outlive the popup.
		applicationManager.applicationResumed += OnApplicationResumed;

		this.slidesPlayer = Instantiate(slides);

		SoundManager sm = Context.Instance.GetObject<SoundManager>(ObjectsIDS.soundManager);
		sm.PlayMusic(103);

		RefreshLocalization();
		ShowFirst();
	}

	protected override void Removing() {
		if (this.slidesPlayer != null) {
			Destroy(this.slidesPlayer.gameObject);
			this.slidesPlayer = null;
		}

		applicationManager.applicationResumed -= OnApplicationResumed;
		base.Removing();

	}

	public override void OnEscapePressed() {
		// Do nothing
	}

	private void OnApplicationResumed(object sender, System.EventArgs args) {
		// The paused flag keeps repeated resumes from stacking pause popups, and it also halts
		// auto-advance in Updating until the pause popup closes.
		if (!paused) {
			paused = true;
			PausePopup popup = popupsManager.Create<PausePopup>("PausePopup");
			popup.OnClosed = OnPausePopupClosed;
			popupsManager.Show(popup, PopupShowOption.OnTop);
		}
	}

	private void OnPausePopupClosed() {
		paused = false;
	}

	public void ShowNextSlide() {
		if (!isChanging) {
			// currentSlide is 1-based; with slidesCount 5, advancing from slide 5 makes it 6,
			// which tracks completion and closes instead of showing a slide.
			currentSlide++;
			if (currentSlide > slidesCount) {
				trackingService.Track("tutorial", new System.Collections.Generic.Dictionary<string, object>() { { "Action", "introCompleted" } });
				Close();
			} else {
				ShowSlide();
			}
		}
	}

	public void TryShowSkip() {
		if (this.IsSkipEnabled) {
			if (!isShowingSkip) {
				isShowingSkip = true;
				this.buttonsAnimator.Play("buttonsIn");
			}
		}
	}

	public void SkipPressed() {
		trackingService.Track("tutorial", new System.Collections.Generic.Dictionary<string, object>() { { "Action", "skipIntro" }, { "Slide", currentSlide } });
		Skipped = true;
		Close();

	}

	public override void Close() {
		// The closing flag makes Close idempotent, so a skip plus an advance past the last slide
		// cannot stop the sound or close the base twice.
		if (!closing) {
			closing = true;
			if (sound != null) {
				sound.Stop();
			}
			base.Close();
		}
	}

	private void ShowFirst() {
		this.buttonsAnimator.Play("buttonsOff");

		Transform transform = CameraControllerProxy.Instance.GetLayerManager().tooltipsPanel.transform.FindChild("MainMenu(Clone)");
		if (transform != null) {
			DoTweenRecursive(transform.gameObject);
		}

		ShowSlide();
	}

	private void DoTweenRecursive(GameObject obj) {
		// A positive fade time tweens this object and each descendant to alpha 0; zero or less
		// deactivates the object and stops recursing, since its children are hidden along with it.
		if (loadingBarFadeOutTime > 0) {
			TweenAlpha alpha = TweenAlpha.Begin(obj, loadingBarFadeOutTime, 0f);
			alpha.ignoreTimeScale = false;
		} else {
			obj.SetActive(false);
			return;
		}
		foreach (Transform child in obj.transform) {
			DoTweenRecursive(child.gameObject);
		}
	}

	private void ShowSlide() {
		this.isShowingSlide = true;
		// State names are zero-padded to two digits: slide 3 plays "texts03", slide 12 plays
		// "texts12".
		this.textsAnimator.Play("texts" + currentSlide.ToString().PadLeft(2, '0'));
		slidesPlayer.ShowSlide(currentSlide, EnableInput);
		StartCoroutine(PlayAudio(currentSlide));
	}

	private IEnumerator PlayAudio(int index) {
		// Clearing the sound first keeps Updating from taking the previous slide's finished clip
		// as the end of this one during the two-second wait.
		sound = null;
		yield return new WaitForSeconds(2.0f);
		if (!Skipped) {
			sound = soundManager.PlaySound(string.Format("{0}Slide{1}", voiceSoundPath, index));
		}
	}

	private void EnableInput() {
		this.isShowingSlide = false;
	}

	protected override void Updating() {
		base.Updating();

		// Auto-advance needs a completed voice clip, no pending transition, and no close, skip or
		// pause in progress.
		if (!closing && !Skipped && !paused && sound != null && sound.IsCompleted() && !isShowingSlide) {
			ShowNextSlide();
		}
	}


}
