/*
 * Subscribes the "listener" parameter, cast to EventHandler<CollisionEventArgs>, to OnCollision of
 * the CollisionTrigger on the "target" object's GameObject, then yields once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using UnityEngine;
namespace Calnorex.Game.SeaCombat.Tasks
{
	public class AddCollisionListenerSubTask: AbstractSubTask
	{
		public AddCollisionListenerSubTask(Dictionary<string, ITaskParameter> parameters):base(parameters)
		{
		}
		
		public override bool AtOnce ()
		{
			return true;
		}
		
		public override IEnumerator Update ()
		{
			object target = GetParameterValue<object>("target");
			object listener = GetParameterValue<object>("listener");
			
			GameObject targetGO = null;
			// A Transform is also a Component, so either branch reaches the same GameObject; a
			// null target or any other type leaves targetGO null and triggers the exception below.
			if(target is GameObject)targetGO =(GameObject) target;
			else if(target is Transform)targetGO =((Transform)target).gameObject;
			else if(target is Component)targetGO =((Component)target).gameObject;
			if(targetGO==null)
				throw new ArgumentException(string.Format("Target GameObject not found."));
			
			CollisionTrigger trigger = targetGO.GetComponent<CollisionTrigger>();
			trigger.OnCollision +=(EventHandler<CollisionEventArgs>) listener;
			
			yield return null;
		}
	}
}
