/*
 * Plays a named impact effect when the attached collision trigger reports a target of the
 * configured Type. Init subscribes to the trigger, and each matching collision runs the task
 * ImpactEffectName at the target's position under the items root.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Tasks;

public class OnCollisionEffect : Actor
{
	public string ImpactEffectName;
	public CollisionTargetType Type;
	
	public override bool RequiresContext {
		get {
			return false;
		}
	}

	protected override void Init ()
	{
		base.Init();
		CollisionTrigger trigger = GetComponent<CollisionTrigger>();
		trigger.OnCollision += HandleOnCollision;
	}

	private void HandleOnCollision (object sender, CollisionEventArgs e)
	{
		// Collisions with targets of any other type produce no effect.
		if (e.Target.collisionType == Type)
		{
			TaskConfiguredManager taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
			taskConfiguredManager.Execute(ImpactEffectName, new {
				Root = ItemsRootController.Instance.transform,
				Position = e.Target.transform.position
			});
		}
	}
}
