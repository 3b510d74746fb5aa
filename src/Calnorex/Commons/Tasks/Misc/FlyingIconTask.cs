using System;
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Tasks.Tween;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Commons.Tasks.Misc
{
	/// <summary>
	/// An icon of an atlas flying across the interface from one point to another over the
	/// duration, then gone. The icon is made when the task first updates, from the prefab that
	/// PrefabPath names, under the layer of the interface's front.
	/// </summary>
	public class FlyingIconTask : AbstractTask
	{
		protected string atlasName;
		protected string iconName;
		protected Vector3 from;
		protected Vector3 to;
		protected float duration;

		private GameObject icon;

		public FlyingIconTask(string atlasName, string iconName, Vector3 from, Vector3 to, float duration)
		{
			this.atlasName = atlasName;
			this.iconName = iconName;
			this.from = from;
			this.to = to;
			this.duration = duration;
		}

		protected virtual string PrefabPath
		{
			get { return "GamePrefabs/UI/FlyingIcon"; }
		}

		public override IEnumerator Update()
		{
			icon = UnityEngine.Object.Instantiate(AssetsManager.LoadPrefab<GameObject>(PrefabPath));
			LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
			if (layerManager != null)
			{
				icon.transform.AttachToParent(layerManager.frontPanel.transform);
			}
			UISprite sprite = icon.GetComponentInChildren<UISprite>();
			if (sprite != null)
			{
				if (!string.IsNullOrEmpty(atlasName))
				{
					sprite.atlas = NGUIUtils.FindAtlas(atlasName);
				}
				sprite.spriteName = iconName;
			}

			IEnumerator flight = new TweenPositionSubTask(icon.transform, from, to, duration, Easing.Float.EaseInOutCubic).Update();
			while (flight.MoveNext())
			{
				yield return flight.Current;
			}
			UnityEngine.Object.Destroy(icon);
			Success();
		}

		public override void Cancel()
		{
			if (icon != null)
			{
				UnityEngine.Object.Destroy(icon);
			}
			base.Cancel();
		}
	}
}
