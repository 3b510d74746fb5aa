/*
 * Base for cinematic prefabs. SetInfo must run before Init, because Init reads info for the skip
 * settings and passes info.ExtraData to every IScenographer in the hierarchy, inactive ones
 * included. Init also fills localized text, starts music and, when DurationSecs is positive,
 * starts a timer that marks the cinematic Completed. OnSkippPressed acts only once: it dispatches
 * OnSkipped and then ends the cinematic. Music stops on completion and on removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Managers.Sounds;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat.Cinematics;
using Calnorex.Game.Items;

public class BaseCinematic : Actor
{
	public delegate void NotifyAnimationEvent(string eventName);

	public Animator MainAnimator;
	public ItemAnimationEventHandler MainAnimationEventHandler;
	public string MusicId;
	public bool MusicAsSound = true;
	public LocaleFiller LocaleFiller;
	public float DurationSecs = 12.0f;
	public float ShowSkipSecs = 3.0f;

	public WeakEvent<CinematicEventArgs> OnSkipped = new WeakEvent<CinematicEventArgs>();
	public GameObject SkipContainer;

	protected CinematicInfo info;
	protected bool skipPressed;
	protected Dictionary<string, object> locReplaceObj = new Dictionary<string, object>();

	private Sound music;
	protected SoundManager soundManager;

	public BaseCinematic()
	{
		Completed = false;
		skipPressed = false;
	}

	public override bool RequiresContext
	{
		get { return false; }
	}

	public NotifyAnimationEvent NotifyAnimationEventDelegate { private get; set; }

	public static BaseCinematic Create(CinematicInfo info)
	{
		GameObject go = UnityUtils.LoadPrefab(info.PrefabPath);
		BaseCinematic bc = go.GetComponent<BaseCinematic>();
		bc.SetInfo(info);
		return bc;
	}

	public bool Completed
	{
		get;
		private set;
	}

	#region Actor

	protected override void Init()
	{
		base.Init();

		// soundManager is set here and PlayMusic depends on it, so PlayMusic must run after this
		// line.
		soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
		if (SkipContainer != null)
		{
			SkipContainer.SetActive(false);
			// The skip button stays hidden for ShowSkipSecs and then appears; when skipping is
			// disabled it is never shown.
			if (info.SkipEnabled)
				StartCoroutine(WaitToShowSkip());
		}
		RefreshLocalization();
		PlayMusic();
		// When DurationSecs is zero or less, no timer runs, so completion has to come from a skip
		// or from a subclass.
		if (DurationSecs > 0)
			StartCoroutine(WaitForCompletion());

		if (MainAnimationEventHandler != null)
			MainAnimationEventHandler.NotifyAnimationEventDelegate = OnMainAnimationEvent;

		IScenographer[] scenographers = gameObject.GetComponentsInChildren<IScenographer>(true);
		foreach (IScenographer scenographer in scenographers)
		{
			scenographer.Execute(info.ExtraData);
		}
	}

	protected virtual void OnMainAnimationEvent(string eventName)
	{
		if (NotifyAnimationEventDelegate != null)
			NotifyAnimationEventDelegate(eventName);
	}

	public virtual void PlayAnimation(string animationName)
	{
		if (MainAnimator != null)
			MainAnimator.Play(animationName);
	}

	protected virtual IEnumerator WaitToShowSkip()
	{
		yield return new WaitForSeconds(ShowSkipSecs);
		SkipContainer.SetActive(info.SkipEnabled);
	}

	protected virtual IEnumerator WaitForCompletion()
	{
		yield return new WaitForSeconds(DurationSecs);
		CinematicCompleted();
	}

	#endregion Actor

	public void SetInfo(CinematicInfo info)
	{
		this.info = info;

		// locReplaceObj now refers to the info's own ReplaceObject dictionary, so later
		// AddLocalization calls write into it; entries added before SetInfo are lost.
		locReplaceObj = info.ReplaceObject;
	}

	public void AddLocalization(string key, object obj)
	{
		locReplaceObj[key] = obj;
	}

	protected virtual void RefreshLocalization()
	{
		LocaleFiller.Refresh(locReplaceObj);
	}

	private void PlayMusic()
	{
		if (string.IsNullOrEmpty(MusicId))
			return;

		// When played as a sound, the current music is stopped first; the returned Sound is kept
		// so StopCinematicMusic can stop it.
		if (MusicAsSound)
		{
			soundManager.StopMusic(true);
			music = soundManager.PlaySound(MusicId);
		}
		else
			music = soundManager.PlayMusic(MusicId);
	}

	protected virtual void StopCinematicMusic()
	{
		if (music != null)
		{
			music.Stop();
			music = null;
		}
	}

	protected void CinematicCompleted()
	{
		StopCinematicMusic();
		Completed = true;
	}

	protected virtual void Skip()
	{
		// Cancels the pending skip-button and duration timers, so neither can fire after the skip.
		StopAllCoroutines();
		CinematicCompleted();
	}

	public virtual void OnSkippPressed()
	{
		// The skipPressed flag makes every press after the first do nothing.
		if (!skipPressed)
		{
			skipPressed = true;

			if (OnSkipped != null)
				OnSkipped.Dispatch(this, new CinematicEventArgs(this));

			Skip();
		}
	}

	#region Removing

	protected override void Removing()
	{
		base.Removing();

		StopCinematicMusic();
	}

	#endregion Removing
}
