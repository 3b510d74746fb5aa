/*
 * Scores the beginner fire behaviour. It is 0 unless a side or special weapon is ready and
 * lastTimeGettingHit is at least 5; it then rises along an EaseInCirc curve as that value grows
 * from 5 to 15, and stays at 1 beyond 15.
 */
using Calnorex.Commons.Fuzzy;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Models.Ships.Enviroments;
using Calnorex.Game.Models.Ships.Personalities;

namespace Calnorex.Game.Models.Ships.Behaviours
{
	public class BeginnerFireSelector : BehaviourSelector
	{
		private const float TIME_AVOID_HIT = 5.0f;
		private const float TIME_START_HIT = 10.0f;

		public BeginnerFireSelector (BehaviourAction action) : base (action)
		{
			Name = "BeginnerFire";
		}

		public override float GetDesirability(IShipEnviroment enviroment)
		{		
			BaseAIEnviroment env = enviroment as BaseAIEnviroment;
			if (env.self.sideFire || env.self.specialFire) {
				float timeFromLasHit = env.self.lastTimeGettingHit;
				
				if (timeFromLasHit >= TIME_AVOID_HIT) {
					// For example, a value of 10 gives (10 - 5) / 10 = 0.5 before easing.
					float tween = UnityEngine.Mathf.Min (1f, (timeFromLasHit - TIME_AVOID_HIT) / TIME_START_HIT);
					return Easing.Tween(0f, 1f, tween, Easing.Float.EaseInCirc);
				}
			}

			return 0f;
		}
	}
}
