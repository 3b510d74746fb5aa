/*
 * Finds the world position of an anchor object and writes it to "position". If a container is
 * supplied as a GameObject or a Transform, the anchor is searched for by name beneath it.
 * Otherwise, anchorName is treated as a tag and searched for across the scene.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;

namespace Calnorex.Game.Tasks.Misc
{
	public class DetermineAnchorWorldPositionSubTask : AbstractSubTask
	{
		private object container;

		private string anchorName;

		public DetermineAnchorWorldPositionSubTask(Dictionary<string, ITaskParameter> parameters)
			: base(parameters)
		{
		}

		public override IEnumerator Update()
		{
			Setup();
			GameObject go;
			if (container != null)
			{
				GameObject containerGO = GetGameObject();
				go = UnityUtils.GetGameObjectByName(containerGO, anchorName);
			}
			else
			{
				go = GameObject.FindWithTag(anchorName);
			}
			Vector3 position = go.transform.position;
			SetParameterValue("position", position);
			yield return null;
		}

		public override bool AtOnce()
		{
			return true;
		}

		/// <summary>
		/// Accepts only a GameObject or a Transform. Any other type gives null.
		/// </summary>
		private GameObject GetGameObject()
		{
			if (container is GameObject)
			{
				return (GameObject)container;
			}
			if (container is Transform)
			{
				Transform transform = (Transform)container;
				return transform.gameObject;
			}
			return null;
		}

		private void Setup()
		{
			// Optional, defaulting to null, which selects the tag search.
			container = TryGetParameterValue<object>("container", null);
			anchorName = GetParameterValue<string>("anchorName");
		}
	}
}
