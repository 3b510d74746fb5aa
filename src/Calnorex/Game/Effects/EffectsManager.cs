/*
 * Turns reward and particle requests into named tasks run by TaskConfiguredManager, handing each
 * task an anonymous object of parameters. ShowRewards sorts the items so "xp" comes first and
 * drops some of them. It drops items with no icon, all items when there is no HUD, and non-tool
 * items whose currency the HUD lacks. Each item left gets a fly-to-HUD task, fanned out around the
 * HUD centre. CollectTool sends a single tool item through that same path. Every
 * SpawnSingleParticle overload fills in defaults and forwards to the nine-argument version, which
 * like SpawnParticlesEffect prefixes "Particles/" to the prefab name.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Resolver;
using UnityEngine;
using Calnorex.Commons.Injection;

namespace Calnorex.Game.Effects
{
	public class EffectsManager
	{
		/// <summary>
		/// Dereferenced with no null check, so it must be assigned before any task is started.
		/// </summary>
		public TaskConfiguredManager TaskConfiguredManager { get; set; }
		public InterpretSoundEvent InterpretSoundEvent;

		public EffectsManager()
		{
		}

		/// <summary>
		/// Starts one "FlyIconTo" task per shown item; the tasks are not returned, so callers
		/// cannot wait on them.
		/// </summary>
		public void ShowRewards (Vector3 sourcePosition, ItemInfo[] itemsInfo, Dictionary<string, string> teamReplacement = null)
		{
			LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager ();
			WorldSwitcher worldSwitcher = Context.Instance.GetObject<WorldSwitcher> ("worldSwitcher");
			IHUDController hud = worldSwitcher.CurrentHud;

			// Array.Sort works in place on the same array, so the caller's array is reordered too.
			itemsInfo = SortRewards (itemsInfo);

			// i advances only for items that get a task, while count is the full array length
			// including skipped items.
			int i = 0;
			int count = itemsInfo.Length;
			foreach (ItemInfo info in itemsInfo) {
				if (info.iconName == null)
					continue;
				// Checked per item, so a missing HUD skips every item and no task starts.
				if (hud == null)
					continue;
				// Tools bypass the currency check; any other item needs a matching HUD currency.
				if (info.type != "tool" && !hud.HasHudCurrency (info.name))
					continue;

				float width = 0.5f;
				string spriteName = NameResolver.Resolve (info.iconName, teamReplacement);
				// All tools share the single "tool" stat unit as their destination; other items
				// fly to the stat named after the item.
				Vector3 target = hud.GetStatUnitPosition (info.type == "tool" ? "tool" : info.name);

				// MiddlePosition spreads icons in a row centred on the HUD: with count 3 and width
				// 0.5, i = 0, 1, 2 gives x offsets -0.5, 0 and 0.5.
				TaskConfiguredManager.Execute ("FlyIconTo", new {
					SpriteName = spriteName,
					Text = info.quantity.ToString (),
					SourcePosition = sourcePosition,
					MiddlePosition = hud.GetCenterPosition () + Vector3.right * (-width * (count - 1) / 2f + width * i),
					TargetPosition = target,
					Panel = layerManager.hudPanel,
					ParticleName = "xp_particle_explosion",
					SoundName = "Collect",
					ItemName = info.name
				});
				i++;
			}
		}

		/// <summary>
		/// A collected tool flies from the source to the HUD's tool counter.
		/// </summary>
		public void CollectTool (Vector3 sourcePosition, string iconName)
		{
			// Type "tool" skips the currency check in ShowRewards, and the empty dictionary gives
			// NameResolver no replacements to apply.
			ShowRewards (sourcePosition, new [] { new ItemInfo (null, iconName, "tool", iconName, null, 1) }, new Dictionary<string, string> ());
		}

		/// <summary>
		/// Builds the comparison once and caches it in a static field, so later calls reuse the
		/// same delegate.
		/// </summary>
		private ItemInfo[] SortRewards (ItemInfo[] itemsInfo)
		{
			ItemInfo[] itemInfos = itemsInfo;
			if (rewardComparison == null) {
				rewardComparison = new Comparison<ItemInfo> (CompareName);
			}
			Array.Sort<ItemInfo> (itemInfos, rewardComparison);
			return itemsInfo;
		}

		/// <summary>
		/// Unlike ShowRewards, this draws on the 3D popup panel and returns the task status so the
		/// caller can track it.
		/// </summary>
		public TaskStatus ShowReward (float initialDelay, Vector3 sourcePosition, Vector3 targetPosition, ItemInfo itemInfo, FlagTrigger destroyFlag)
		{
			LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager ();
			return TaskConfiguredManager.Execute ("FlyRewardTo", new {
				InitialDelay = initialDelay,
				Panel = layerManager.popups3DPanel,
				ItemInfo = itemInfo,
				SourcePosition = sourcePosition,
				TargetPosition = targetPosition,
				DestroyFlag = destroyFlag
			});
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, bool selfDestruct) {
			return SpawnSingleParticle (prefabName, container, Vector3.zero, false, "", 0f, 1f, 0f, selfDestruct);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container) {
			return SpawnSingleParticle (prefabName, container, Vector3.zero, false, "", 0f, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, float delay) {
			return SpawnSingleParticle (prefabName, container, Vector3.zero, false, "", delay, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, string layer) {
			return SpawnSingleParticle (prefabName, container, Vector3.zero, false, layer, 0f, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, string layer, float delay) {
			return SpawnSingleParticle (prefabName, container, Vector3.zero, false, layer, delay, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, Vector3 position) {
			return SpawnSingleParticle (prefabName, container, position, false, "", 0f, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, Vector3 position, float delay) {
			return SpawnSingleParticle (prefabName, container, position, false, "", delay, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, Vector3 position, float delay, bool waitForCompletion) {
			return SpawnSingleParticle (prefabName, container, position, waitForCompletion, "", delay, 1f, 0f, true);
		}

		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, Vector3 position, float delay, float scale) {
			return SpawnSingleParticle (prefabName, container, position, false, "", delay, scale, 0f, true);
		}

		/// <summary>
		/// Defaults used by the shorter overloads: no waiting, empty layer, zero delay, scale 1,
		/// zero auto-destroy time and self-destruct on.
		/// </summary>
		public TaskStatus SpawnSingleParticle(string prefabName, Transform container, Vector3 position, bool waitForCompletion, string layer, float delay, float scale, float autoDestroyTime, bool selfDestruct = true) {
			return TaskConfiguredManager.Execute ("SpawnSingleParticleEffect", new {
				Position = position,
				Container = container,
				PrefabPath = "Particles/" + prefabName,
				WaitForCompletion = waitForCompletion,
				Layer = layer,
				Scale = scale,
				Delay = delay,
				AutoDestroyTime = autoDestroyTime,
				SelfDestruct = selfDestruct
			});
		}

		/// <summary>
		/// Step counts and size travel unchanged to the "SpawnParticlesEffect" task.
		/// </summary>
		public TaskStatus SpawnParticlesEffect(string prefabName, Transform anchor, Vector3 position, Vector3 size, int stepX, int stepY, int stepZ) {
			return TaskConfiguredManager.Execute ("SpawnParticlesEffect", new { 
				Position = position, 
				Size = size, 
				Anchor = anchor, 
				StepX = stepX, 
				StepY = stepY, 
				StepZ = stepZ, 
				ParticleName = "Particles/" + prefabName
			});
		}
			
		private static Comparison<ItemInfo> rewardComparison;
		/// <summary>
		/// Puts "xp" ahead of everything else and ranks all other pairs as equal. For example,
		/// ("gold", "xp") gives 1, so xp moves first. Array.Sort is not stable, so the order among
		/// the non-xp items can change.
		/// </summary>
		private static int CompareName (ItemInfo info1, ItemInfo info2)
		{
			bool firstIsXp = info1.name == "xp";
			bool secondIsXp = info2.name == "xp";
			if (firstIsXp == secondIsXp)
				return 0;
			return firstIsXp ? -1 : 1;
		}
	}
}
