/*
 * Moves a Transform through a list of grid tiles one after another. Each tile is converted to a
 * world position, and a single reused MoveToPositionSubTask is run to completion for it before the
 * next tile starts.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Geom;

namespace Calnorex.Game.Tasks.Characters
{
	public class TransitingTilePathSubTask : AbstractSubTask
	{
		protected List<TilePosition> tilePath;

		protected Transform target;

		protected MoveToPositionSubTask movementTask;

		protected float speed;

		public TransitingTilePathSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			foreach (var tilePosition in tilePath)
			{
				var updater = ProcessStep(tilePosition);
				// Drives the movement enumerator until it reports it is done, yielding one frame
				// per step.
				while(updater.MoveNext())
				{
					yield return null;
				}
			}
		}

		private IEnumerator ProcessStep(TilePosition tilePosition)
		{
			var current = GeomUtils.TileToPosition(tilePosition.x, tilePosition.y, 1f, 1f);
			movementTask.Setup(target, current, speed);
			return movementTask.Update();
		}

		/// <summary>
		/// Protected and virtual so that the orienting subclass can substitute its own parameters.
		/// A fresh movement task is created on every run.
		/// </summary>
		protected virtual void Setup()
		{
			movementTask = new MoveToPositionSubTask();
			if (HasParameters)
			{
				tilePath = GetParameterValue<List<TilePosition>>("path");
				target = GetParameterValue<Transform>("target");
				speed = GetParameterValue<float>("speed");
			}
		}
	}
}
