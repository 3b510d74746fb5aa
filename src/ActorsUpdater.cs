using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the update steps of every registered UpdateableActor from one MonoBehaviour, in the order
/// they were added. Actors added or removed during a step take part from the next step.
/// </summary>
public class ActorsUpdater : MonoBehaviour
{
	private readonly List<UpdateableActor> actors = new List<UpdateableActor>();
	private readonly List<UpdateableActor> running = new List<UpdateableActor>();

	public void AddActor(UpdateableActor actor)
	{
		if (!actors.Contains(actor))
		{
			actors.Add(actor);
		}
	}

	public void RemoveActor(UpdateableActor actor)
	{
		actors.Remove(actor);
	}

	private void Update()
	{
		foreach (UpdateableActor actor in Snapshot())
		{
			actor.CustomUpdate();
		}
	}

	private void LateUpdate()
	{
		foreach (UpdateableActor actor in Snapshot())
		{
			actor.CustomLateUpdate();
		}
	}

	private void FixedUpdate()
	{
		foreach (UpdateableActor actor in Snapshot())
		{
			actor.CustomFixedUpdate();
		}
	}

	/// <summary>
	/// The actors to step now: destroyed ones are dropped, disabled ones wait.
	/// </summary>
	private List<UpdateableActor> Snapshot()
	{
		actors.RemoveAll(actor => actor == null);
		running.Clear();
		foreach (UpdateableActor actor in actors)
		{
			if (actor.isActiveAndEnabled)
			{
				running.Add(actor);
			}
		}
		return running;
	}
}
