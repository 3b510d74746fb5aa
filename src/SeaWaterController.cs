/*
 * Water actor that plays a "SplashSmall" task at the position of anything its CollisionTrigger
 * reports, and gives a time-varying wave height for a distance. Init requires a CollisionTrigger
 * on the same GameObject.
 */
using UnityEngine;
using Calnorex.Commons.Injection;

using Calnorex.Commons.Tasks;

public class SeaWaterController : Actor 
{
	TaskConfiguredManager taskConfiguredManager;
	
	private CollisionTrigger collisionTrigger;
    protected override void Init()
    {
	    base.Init();
		taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
		collisionTrigger = GetComponent<CollisionTrigger>();
		// The handler is subscribed through a weak event.
		collisionTrigger.OnCollision += HandleOnCollision;
    }

	private void HandleOnCollision(object sender, CollisionEventArgs e)
	{
		// The splash is placed at the other object's position, not at the reported contact point,
		// and parented under ItemsRootController's transform.
		taskConfiguredManager.Execute("SplashSmall", new { parent = ItemsRootController.Instance.transform, position =  e.Target.transform.position }, string.Empty);
	}
	
	/// <summary>
	/// Returns 0.6 * sin(2π·distance/0.8 + 2π·0.8·t), so heights stay within ±0.6, repeat every 0.8
	/// units of distance and every 1.25 s; at distance 0 and time 0 the height is 0.
	/// </summary>
	public static float WaterHeightAtDistance(float distance)
	{
		float	amplitude = 0.8f;
		float	frequency = 2 * Mathf.PI * amplitude;
		
		float	relative_period = 2 * Mathf.PI * distance / amplitude;
		float	speed_of_waves = 0.6f;
		
		float	waterheight = speed_of_waves * Mathf.Sin(relative_period + frequency * Time.time);
		
		return waterheight;
	}

}
