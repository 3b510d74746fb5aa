using System;
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Interaction;
using Calnorex.Commons.Unity;

namespace Calnorex.Commons.Tasks.Misc
{
	/// <summary>
	/// An icon (a tooltip, a reward balloon, the sign that something is ready) floating over an
	/// anchor of the world, going gently up and down. A tap on it goes to the interactive given.
	/// It lasts until cancelled, or until its anchor is gone.
	/// </summary>
	public class LevitateIconTask : AbstractTask
	{
		/// <summary>
		/// How far, in world units, and how fast the icon goes up and down.
		/// </summary>
		protected const float AMPLITUDE = 0.2f;
		protected const float SPEED = 3f;

		protected Transform anchor;
		protected Vector3 offset;
		protected IInteractive interactive;

		public LevitateIconTask(Transform anchor, Vector3 offset, IInteractive interactive)
		{
			this.anchor = anchor;
			this.offset = offset;
			this.interactive = interactive;
		}

		/// <summary>
		/// The icon shown; null until the task starts.
		/// </summary>
		public GameObject Icon { get; private set; }

		protected virtual string PrefabPath
		{
			get { return "GamePrefabs/UI/LevitateIcon"; }
		}

		public override void Start(Action<ITask> OnSuccess, Action<ITask> OnCanceled, Action<ITask> OnSkipped, Action<ITask> OnError)
		{
			base.Start(OnSuccess, OnCanceled, OnSkipped, OnError);

			Icon = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<GameObject>(PrefabPath));
			Icon.name = Icon.name.Replace("(Clone)", string.Empty);
			Icon.transform.parent = anchor;
			Icon.transform.localPosition = offset;
			if (interactive != null)
			{
				LevitatingIconInteractive iconInteractive = Icon.GetComponent<LevitatingIconInteractive>();
				if (iconInteractive == null)
				{
					iconInteractive = Icon.AddComponent<LevitatingIconInteractive>();
				}
				iconInteractive.interactive = interactive;
			}
			SetupIcon();
		}

		/// <summary>
		/// Fills the icon once it is made.
		/// </summary>
		protected virtual void SetupIcon()
		{
		}

		public override IEnumerator Update()
		{
			float startTime = Time.time;
			while (anchor != null && Icon != null)
			{
				Icon.transform.localPosition = offset + Vector3.up * AMPLITUDE * Mathf.Sin((Time.time - startTime) * SPEED);
				yield return null;
			}
			DestroyIcon();
			Success();
		}

		public override void Cancel()
		{
			DestroyIcon();
			base.Cancel();
		}

		private void DestroyIcon()
		{
			if (Icon != null)
			{
				Icon.transform.parent = null;
				UnityEngine.Object.Destroy(Icon);
			}
		}
	}
}
