/*
 * Drives a spawnable item in the scene. Init subscribes handlers for timed spawn and despawn
 * events, keyed by the item's code, and the handlers turn those events into fsm triggers.
 * StateWaiting reacts to those triggers and to activate. On spawn the item moves to a random free
 * tile, becomes visible and starts Move, which bobs and pulses its icon container each frame while
 * Visible stays true. Despawn or a successful press sets Visible to false, which ends that loop.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Timers;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Effects;
using Calnorex.Game.Facades.Items;
using Calnorex.Game.Items;
using JetBrains.Annotations;

public class SpawnableController : ItemController<GameItemFacade>
{
	/// <summary>
	/// Angular rate, in radians per second, of the vertical bob. A value of 0.3 gives one cycle
	/// about every 2π/0.3 ≈ 21 seconds.
	/// </summary>
	private const float freq = 0.3f;

    private EffectsManager effectsManager;
	private BasicEventManager eventManager;
	private InterpretSoundEvent interpretSoundEvent;
    private bool visible;
    private Transform iconContainer;

    private bool Visible
    {
        get { return visible; }
        set
        {
            visible = value;
            SetVisible(visible);
        }
    }

    protected override void Init()
    {
        base.Init();

        effectsManager = Context.Instance.GetObject<EffectsManager>("effectsManager");
		eventManager = Context.Instance.GetObject<BasicEventManager>("basicEventManager");
		interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");

		eventManager.AddHandler<TimeSpawnEventArgs>(HandleSpawn, Facade.GetItemCode(Id));
		eventManager.AddHandler<TimeDespawnEventArgs>(HandleDespawn, Facade.GetItemCode(Id));

		SetVisible(false);
    }

	private void HandleSpawn(object sender, TimeSpawnEventArgs evt)
	{
		fsm.SetTrigger("spawn");
	}

	private void HandleDespawn(object sender, TimeDespawnEventArgs evt)
	{
		fsm.SetTrigger("despawn");
	}

	protected virtual void StateWaiting()
	{
		if (fsm.GetTrigger("spawn"))
		{
			Index2 gridTile = Facade.GetRandomFreeTilePosition();
			SetPosition(gridTile);
			// Visible must be true and iconContainer found before the coroutine starts. Otherwise
			// Move would exit at once or use an unset transform.
			Visible = true;

			iconContainer = UnityUtils.GetGameObjectByName(viewController.transform.gameObject, "Container").transform;
			StartCoroutine(Move());
		}

		if (fsm.GetTrigger("despawn"))
		{
			Visible = false;
			StopCoroutine(Move());
		}

		if (fsm.GetTrigger("activate"))
		{
			// The sound, the effect and the hiding happen only when the press interaction reports
			// success. A failed press leaves the item shown.
			if (Facade.TryInteract(Id, ItemActions.Press).Success)
			{
				interpretSoundEvent.NotifyEvent("Select", "CollectTool");
				StopCoroutine(Move());
				TakeItemEffect();
				Visible = false;
			}
		}
	}

	private void TakeItemEffect()
	{
		var icon = Facade.GetViewDefinitionById(Id).IconName;
		effectsManager.CollectTool(viewController.GetAnchor("center").position, icon);
	}

	[UsedImplicitly]
	public IEnumerator Move()
	{
		while (Visible)
		{
			// Real time ignores Time.timeScale. At t = 0 the cosine is 1, so y rises by 1/300 ≈
			// 0.0033 units that frame, and the offset's sign follows the cosine.
			var period = Mathf.Cos(freq * Time.realtimeSinceStartup);
			var position = iconContainer.position;
			position.y = position.y + period / 300.0f;
			iconContainer.position = position;

			var scale = Vector3.one;
			// The x and y scales swing between 0.8 and 1.2, one cycle about every 6.3 seconds,
			// while z stays at 1.
			scale.x = scale.y = 1.0f + Mathf.Cos(Time.realtimeSinceStartup) * 0.2f;
			iconContainer.localScale = scale;

			yield return null;
		}
	}
}
