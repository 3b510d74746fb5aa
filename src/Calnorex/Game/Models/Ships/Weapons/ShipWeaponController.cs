/*
 * Tracks one ship weapon's reload timing, checks whether a target lies along any muzzle's line of
 * fire, and fires by launching one configured task per muzzle. Stats are read straight from the
 * definition, and lastFireTime, shared by IsReady and Fire, is the only state that changes.
 */
namespace Calnorex.Game.Models.Ships.Weapons {
	using System;
	using UnityEngine;
	
	using Commons.Tasks;
	using Commons.Injection;
	using Commons.Utils.Collections;
	using Commons.Utils.Randoms;
	using Definitions;

	public class ShipWeaponController {
		public Transform[] Muzzles;
		public float lastFireTime;

		public ShipWeaponDefinition Definition;

		public ShipWeaponController(BaseShipController shipController, ShipWeaponDefinition definition, Transform[] muzzles) {
			this.Definition = definition;
			this.ShipController = shipController;
			this.Muzzles = muzzles;
			// Starting 1000 seconds in the past lets the weapon fire at once unless ReloadTime is
			// 1000 seconds or more.
			this.lastFireTime = Time.time - 1000;
		}

		public BaseShipController ShipController { get; private set; }

		public float ReloadTime { get { return this.Definition.ReloadTime; } }
		public float Speed { get { return this.Definition.Speed; } }
		public Tuple<int,int> Damage { get { return this.Definition.Damage; } }
		public string Task { get { return this.Definition.Task; } }
		public string Name { get { return this.Definition.Name; } }
		public string Type { get { return this.Definition.Type; } }

		public bool IsReady() {
			return Time.time - this.lastFireTime > ReloadTime;
		}
		
		/// <summary>
		/// Works on the ground plane. It projects the target offset onto the muzzle direction and
		/// returns that forward distance, or float.MaxValue when the target is behind the muzzle or
		/// farther than the radius from the line. For a muzzle at the origin facing +z, a target at
		/// (2, 0, 10) gives 10, since its sideways offset of 2 is within 3.
		/// </summary>
		private float InsightsDistance(Vector3 firePosition, Vector3 direction, Vector3 target, float proyectileRadius) {
			direction.y = 0;
			target.y = 0;
			firePosition.y = 0;
			direction = Vector3.Normalize(direction);
			Vector3 deltaPosition = target - firePosition;
			float distanceForward = Vector3.Dot(direction, deltaPosition);
			Vector3 directionToPosition = deltaPosition - direction * distanceForward;
			if (distanceForward < 0 || directionToPosition.magnitude > proyectileRadius){
				return float.MaxValue;
			}
			else {
				return distanceForward;
			}
		}

		public float InsightsDistance(Vector3 target) {
			// Starting at 1000 caps the result, so having no muzzles or no muzzle in line both
			// return 1000.
			float result = 1000;
			foreach (Transform muzzle in Muzzles) {
				result = Mathf.Min(result, this.InsightsDistance(muzzle.position, muzzle.forward, target, 3.0f));
			}
			return result;
		}
		
		public virtual bool Fire() {
			if (!IsReady()){
				return false;
			}
			this.lastFireTime = Time.time;

			TaskConfiguredManager manager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");
			// One damage roll is shared by every muzzle, while projectile speed varies by up to
			// 10% per muzzle.
			float damage = RandomUtils.Default.Range(this.Damage.Item1, this.Damage.Item2);

			for (var i = 0; i < this.Muzzles.Length; i++) {
				Transform muzzle = this.Muzzles[i];

				var creationProjectileSpeedDesv = this.Speed * RandomUtils.Default.Range(0.9f, 1.1f);

				manager.Execute(this.Task, new {
					Parent = ItemsRootController.Instance,
					Life = 0.0f,
					Model = muzzle.transform,
					Team = this.ShipController.Team,
					Damage = damage,
					Muzzle = muzzle.position,
					Velocity = muzzle.transform.forward * creationProjectileSpeedDesv + this.ShipController.LinearVelocity,
					Launcher = this.ShipController.transform
				}, string.Empty);
			}
			return true;
		}
	}
}
