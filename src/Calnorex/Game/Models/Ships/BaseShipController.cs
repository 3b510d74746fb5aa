/*
 * Runs one combat ship as a Unity physics body. Init loads the ship's stats, then builds the
 * rigidbody, weapons, effects, health balloon and an AI: a UserShipController for the player ship,
 * or a type named in the stats for any other ship. On each unpaused physics step, UpdateState
 * picks a heading, applies thrust, steering and wind impulses, and then updates skills. Collisions
 * lower Hp through ApplyDamage, which also refreshes the health balloon and the smoke anchors.
 * Definition, Team and IsUser are read during Init, so they must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.Utils.Randoms;
using Calnorex.Game.Facades.Ships;
using Calnorex.Game.Models.Ships.Definitions;
using Calnorex.Game.Models.Ships.Skills;
using Calnorex.Game.Models.Ships.Weapons;
using Calnorex.Commons.Tasks;

namespace Calnorex.Game.Models.Ships
{
	public class BaseShipController : UpdateableActor
	{
	
		/// <summary>
		/// Length in seconds of the window after a ship collision during which steering points away
		/// from the opponent and further ship collisions are ignored.
		/// </summary>
		private const float USER_DISABLED_DURATION = 2.0f;
		private ShipFacade shipFacade;
		public SeaCombatManager SeaCombatManager;
	
		protected InputFacade inputFacade;
		protected TaskConfiguredManager taskConfiguredManager;

		public ActorViewController ViewController;
		public ShipViewDefinition Definition;
		public ShipViewStatsDefinition ViewStatsDefinition;

		public int Level;

		private float rotationSpeed;
		private float linearSpeed;
		
		private Game.Facades.Items.GameItemFacade itemFacade;

		/// <summary>
		/// Scales both RotationSpeed and LinearSpeed. Each BurnDown multiplies it by 0.7, so two
		/// burns leave 0.49 of the base speeds.
		/// </summary>
		private float SpeedScale = 1f;

		private float helmDisabledStartTime;
		private Transform opponentHit;

		/// <summary>
		/// Heading that UpdateState works on. MoveTo and the limit and helm checks write it, and it
		/// is copied into Direction once its y is zeroed.
		/// </summary>
		public Vector3 currentDirection;
		public Vector3 Position { get; set; }
		public Vector3 Direction { get; set; }
		public string Team { get; set; }

		public IShipAI ai;

		public System.Action OnTap;
		
		public float RotationSpeed {
			get { 
				return this.rotationSpeed * this.SpeedScale; 
			}
		}
		public float LinearSpeed {
			get { 
				return this.linearSpeed * this.SpeedScale; 
			}
		}
		public Vector3 LinearVelocity {
			get {
				return GetComponent<Rigidbody>().velocity;
			}
		}
		public float Hp {
			get;
			private set;
		}
		public float MaxHP {
			get;
			private set;
		}
		public float NormalizedHp {
			get {
				return this.Hp / this.MaxHP;
			}
		}
		public Tuple<int, int> CollisionDamage {
			get;
			private set;
		}

		
		protected List<ShipWeaponController> Weapons = new List<ShipWeaponController>();
		protected List<IShipSkill> Skills = new List<IShipSkill>();

		public bool Paused {
			get;
			set;
		}
		public bool IsUser {
			get;
			set;
		}
		/// <summary>
		/// Time.time of the last positive damage. Zero or negative damage leaves it unchanged.
		/// </summary>
		public float LastTimeGettingHit {
			get;
			private set;
		}

		private GameObject radar;
		
		public BaseShipController()
		{
			IsUser = false;
			Paused = false;
			Position = Vector3.zero;
			Direction = Vector3.forward;
		}

		/// <summary>
		/// The order matters. InitStats fills ViewStatsDefinition, MaxHP and the speeds, which
		/// CreateAI, CreateWeapons and UpdateEnergyBar read. CreatePhysics must come before
		/// CreateTriggers, which fetches the Rigidbody.
		/// </summary>
		protected override void Init() 
		{		
			base.Init ();
			
			this.shipFacade = Context.Instance.GetObject<ShipFacade>("shipFacade");
			this.SeaCombatManager = Context.Instance.GetObject<SeaCombatManager>("seaCombatManager");
	
			this.inputFacade = Context.Instance.GetObject<InputFacade>("inputFacade");
			this.taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");

			this.itemFacade = Context.Instance.GetObject<Facades.Items.GameItemFacade>("itemFacade");
			this.currentDirection = this.transform.forward;

			this.InitStats ();
			this.ActivateAnchors ();

			this.InitAI ();
			this.CreatePhysics ();
			this.CreateWeapons ();
			this.CreateWaterTrail ();
			this.CreateTriggers ();
			this.UpdateEnergyBar ();
			this.CreateInteractive ();

			if (!IsUser)
				this.CreateRadar();
			
			// The AI is linked back to this ship and initialised only after weapons and stats
			// exist, so it can query them.
			if (ai != null) {
				ai.shipController = this;
				ai.Init();
			}
		}
		
		/// <summary>
		/// Resolves the type named in ViewStatsDefinition.AI and instantiates it with
		/// Activator.CreateInstance, so the type needs a public parameterless constructor.
		/// </summary>
		private IShipAI CreateAI()
		{
			string ai = ViewStatsDefinition.AI;
			Type type = Calnorex.Commons.Utils.Reflection.ReflectionHelper.GetCustomType(ai);
			
			return (IShipAI) Activator.CreateInstance(type);
		}
		
		private void InitAI ()
		{
			ai = IsUser ? new UserShipController() : CreateAI();
		}

		private void InitStats () {
			ViewStatsDefinition = this.shipFacade.GetShipViewStats (Definition.Code);
			
			float maxHP = ViewStatsDefinition.Hp;
			Hp = maxHP;
			MaxHP = maxHP;

			linearSpeed = ViewStatsDefinition.LinearSpeed;
			rotationSpeed = ViewStatsDefinition.RotationalSpeed;

			CollisionDamage = ViewStatsDefinition.CollisionDamage;
		}

		private void ActivateAnchors()
		{
			this.shipFacade.UpgradeShipView(this.ViewController, IsUser ? this.shipFacade.GetUserShipCode() : Definition.Code);
		}
		
		/// <summary>
		/// Keeps the ship on the water plane. Y position and the X and Z rotations are frozen, so
		/// the body can only slide and yaw. Drag 1 and angular drag 8 limit the speeds that the
		/// per-step impulses in UpdateMovement can build up.
		/// </summary>
		private void CreatePhysics () 
		{
			if (GetComponent<Rigidbody>() == null)
				gameObject.AddComponent<Rigidbody>();
				
			GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().drag = 1f;
			GetComponent<Rigidbody>().angularDrag = 8f;
			GetComponent<Rigidbody>().mass = 9f;

			Collider collider = GetComponentInChildren<Collider>();
			if (collider != null)
			{
				PhysicMaterial physicMaterial = new PhysicMaterial();
				physicMaterial.name = "ShipPhysicsMaterial";
				physicMaterial.bounceCombine = PhysicMaterialCombine.Average;
				physicMaterial.bounciness = 0.3f;
				collider.material = physicMaterial;
			}
		}

		private void CreateTriggers() 
		{
			CollisionTrigger trigger = GetComponent<Rigidbody>().gameObject.AddComponent<CollisionTrigger>();
			trigger.OnCollision += HandleOnCollision;
			trigger.collisionType = CollisionTargetType.Ship;
		}
	
		/// <summary>
		/// Each ship in a contact runs this for itself. Projectiles from its own team are ignored,
		/// and ship contacts are skipped while the helm-disabled window is open, so one ram is
		/// resolved once.
		/// </summary>
		private void HandleOnCollision (object sender, CollisionEventArgs e) 
		{
			if (e.Target.collisionType == CollisionTargetType.Projectile) {
				ProjectileController projectile = e.Target.GetComponent<ProjectileController>();
				if (projectile.team != Team) {
					ApplyDamage(projectile.damage);
					SpawnRubbish(e.ContactPoint);
				}
			} else if (e.Target.collisionType == CollisionTargetType.Ship) {
				if (!IsHelmDisabled())
					ResolveShipCollision(e.ContactPoint, e.RelativeVelocity, e.Target);
			}
		}

		private void CreateWaterTrail() {
			if (this.ViewController.HasAnchor("shipTrail")) {
				Transform anchorShipTrail = this.ViewController.GetAnchor("shipTrail");
				
				this.taskConfiguredManager.Execute("AddWaterTrail", new {anchor = anchorShipTrail}, string.Empty);
			}
		}

		private void CreateInteractive() {
			SeaCombatShipInteractive interactive = ViewController.MainCollider.gameObject.AddComponent<SeaCombatShipInteractive>();
			interactive.OnTap = HandleOnTap;
		}
		
		/// <summary>
		/// Only non-user ships get a radar. It is created once and parented under the camera's
		/// popups panel, and later calls only reactivate it.
		/// </summary>
		private void CreateRadar()
		{
			if (radar == null) {
				radar = Instantiator.Instance.Create(AssetsManager.LoadPrefab<GameObject>("GamePrefabs/SeaCombat/FX/radar"), "seaCombat");
				radar.GetComponent<AnchoredLimits>().target = this.transform;

				Calnorex.Commons.Utils.Unity.UnityUtils.AttachToParent(radar.transform, CameraControllerProxy.Instance.GetLayerManager().popupsPanel.transform);
			}
				
			if (!radar.activeSelf)
				radar.SetActive(true);
		}

		private void HandleOnTap()
		{
			if (OnTap != null)
				OnTap();
		}
		
		private void SpawnRubbishAtExplosion () 
		{
			this.SpawnRubbish(Vector3.zero);
		}
		
		/// <summary>
		/// Spawns three debris pieces. The horizontal jitter is at most about 0.71 against an
		/// upward part of 2, so each piece leaves at least about 70 degrees above horizontal. It
		/// then gets a speed of 5 to 10 on top of the ship's own velocity.
		/// </summary>
		private void SpawnRubbish (Vector3 contactPoint) 
		{
			for (int i = 0; i < 3; ++i) {
				
				Vector3 launchDir = Vector3.Normalize(RandomUtils.Default.Range(-0.5f, 0.5f) * Vector3.right + RandomUtils.Default.Range(-0.5f, 0.5f) * Vector3.forward + 2 * Vector3.up) * RandomUtils.Default.Range(5.0f, 10.0f);
				this.taskConfiguredManager.Execute("SpawnRubbish", new { parent = ItemsRootController.Instance, startPosition = contactPoint, launchVelocity = launchDir + this.LinearVelocity, randomSpin = UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range (20f, 50f)}, string.Empty);
				
			}
		}
		
		/// <summary>
		/// Keeps the smoke anchors "smoke0", "smoke1", and so on in step with lost health. For
		/// example, with 4 anchors at 60% Hp, RoundToInt(0.4 * 4) = 2, so anchors 0 and 1 get smoke
		/// if they are empty, and any smoke on anchors 2 and 3 is detached to the items root and
		/// removed.
		/// </summary>
		private void SpawnSmoke () 
		{
			Transform[] anchorSmoke = GetAnchors("smoke");
			int smokesRequired = Mathf.RoundToInt((1f - NormalizedHp) * anchorSmoke.Length);
			
			int i = 0;
			for (; i < smokesRequired; ++i) {
				
				Transform anchor = anchorSmoke[i];
				if (anchor.childCount == 0)
					this.taskConfiguredManager.Execute("AddShipSmoke", new {anchor = anchor}, string.Empty);
			}

			for (; i < anchorSmoke.Length; ++i) {

				Transform anchor = anchorSmoke[i];
				if (anchor.childCount != 0) {
					
					Transform smokeTr = anchor.GetChild(0);
					smokeTr.parent = ItemsRootController.Instance.transform;
					this.taskConfiguredManager.Execute("RemoveShipSmoke", new {fogTr = smokeTr}, string.Empty);
				}
			}
		}

		/// <summary>
		/// Adds fire to every "fire" anchor and lowers SpeedScale. Repeated calls stack both
		/// effects.
		/// </summary>
		public void BurnDown()
		{
			Transform[] anchorFire = GetAnchors("fire");
			int countAnchors = anchorFire.Length;
			for (int i = 0; i < countAnchors; ++i)
			{
				Transform anchor = anchorFire[i];
				
				this.taskConfiguredManager.Execute("AddShipFire", new {anchor = anchor}, string.Empty);
			}
			
			SpeedScale *= 0.7f;
		}
		
		/// <summary>
		/// Maps the contact point onto the ship's BoxCollider length: 0 at the stern face and 1 at
		/// the bow face, using the box's local z and ignoring its center. For example, size.z 10
		/// and local z 4 give 0.9, which counts as the bow because it is in the front 20%. Expects
		/// a BoxCollider on the ship or one of its children.
		/// </summary>
		private bool CollisionAtBow(Transform shipTransform, Vector3 contactPoint)
		{
			BoxCollider collider = shipTransform.GetComponentInChildren<BoxCollider>();
			
			Vector3 collPointLocalInShip = collider.transform.InverseTransformPoint(contactPoint);
			float collForwardFactor = Mathf.Clamp01(0.5f + (collPointLocalInShip.z / collider.size.z));
			
			return collForwardFactor > 0.8f;
		}
		
		/// <summary>
		/// Damage is taken only when the other ship's bow hits this ship away from this ship's own
		/// bow, that is, when this ship is rammed. Every other case plays a light collision sound.
		/// The helm is disabled in both cases.
		/// </summary>
		private void ResolveShipCollision (Vector3 contactPoint, Vector3 relativeVelocity, CollisionTarget target) 
		{
			Debug.Log("Ship Collision At Position: " + contactPoint + " relative velocity: " + relativeVelocity);
			
			bool selfAtBow = CollisionAtBow(transform, contactPoint);
			bool targetAtBow = CollisionAtBow(target.transform, contactPoint);
			
			Debug.Log ("SelfAtBow: " + selfAtBow + ", OpponentAtBow: " + targetAtBow);
			
			if (!selfAtBow && targetAtBow == true) {
				// A relative speed of at least half the ship's LinearSpeed doubles the rolled
				// damage. For example, relative speed 6 against LinearSpeed 10 gives 0.6, so a
				// roll of 14 becomes 28.
				float impactFator = Mathf.Clamp01(relativeVelocity.magnitude / LinearSpeed);
				
				SpawnRubbish(contactPoint);
				
				float damage = RandomUtils.Default.Range((int)CollisionDamage.Item1, CollisionDamage.Item2);
				ApplyDamage((impactFator >= 0.5f ? 2f : 1f) * damage);
			} else {
				SoundManager soundManager = Context.Instance.GetObject<SoundManager>("soundManager");
				soundManager.PlaySound("ShipCollisionLight");
			}
			
			DisableHelm(target.transform);
		}
	
		/// <summary>
		/// ShieldProtection removes that fraction of the damage, and the rest is rounded to a whole
		/// number. For example, shield 0.25 and damage 28 give 21. Hp is clamped to 0 through
		/// MaxHP, so negative damage heals up to the maximum.
		/// </summary>
		public void ApplyDamage (float damage) {
			if (damage > 0)
				this.LastTimeGettingHit = UnityEngine.Time.time;
			
			damage = Mathf.RoundToInt((1f - ViewStatsDefinition.ShieldProtection) * damage);
			
			Hp = Mathf.Clamp(Hp - damage, 0f, MaxHP);
			UpdateEnergyBar();
			SpawnSmoke();
		}

		public void ApplyImpact(Vector3 impact) {
			GetComponent<Rigidbody>().AddForce(impact, ForceMode.Impulse);
		}
		
		public void ApplyDamage (ProjectileController projController) {
			ApplyDamage(projController.damage);
		}
		
		/// <summary>
		/// Creates the health balloon the first time it is needed, 13 units above the ship, and
		/// registers it under "seaCombat". Afterwards it only pushes the truncated Hp.
		/// </summary>
		private void UpdateEnergyBar () {
			if (healthBalloon == null) {
				healthBalloon = ShipHealthBalloon.Create(transform, Vector3.up * 13f, (int) MaxHP, true);
				healthBalloon.AddInteractionFilter(Team, "0");
				Instantiator.Instance.Add(healthBalloon.gameObject, "seaCombat");
			}
			
			healthBalloon.Health = (int) Hp;
		}
		
		private ShipHealthBalloon healthBalloon;
		
		public void HideEnergyBar()
		{
			if (healthBalloon != null)
				healthBalloon.Visible = false;
		}
		
		/// <summary>
		/// Collects prefix0, prefix1, and so on, stopping at the first missing index. A gap hides
		/// every later anchor, and a missing prefix0 gives an empty array.
		/// </summary>
		protected Transform[] GetAnchors (string anchorPrefix)
		{
			List<Transform> transforms = new List<Transform>();
			for (int i = 0; ViewController.HasAnchor(anchorPrefix + i.ToString()); ++i) {
				transforms.Add(ViewController.GetAnchor(anchorPrefix + i.ToString()));
			}
			
			return transforms.ToArray();
		}
		
		
		protected void CreateWeapons()
		{
			foreach (ShipWeaponDefinition weapon in ViewStatsDefinition.Weapons) {
				Weapons.Add(new ShipWeaponController(this, weapon, GetAnchors(weapon.Source)));
			}
		}
		
		public virtual void UpdateBehaviour()
		{
			if (ai != null)
				ai.UpdateBehaviour();
		}

		/// <summary>
		/// Reports the smallest distance over all weapons. Returns false when there are no weapons
		/// or every weapon reports float.MaxValue.
		/// </summary>
		public virtual bool AnyWeaponInsight(Vector3 target, out float distance)
		{
			distance = float.MaxValue;
			foreach (var weapon in Weapons)
			{
				distance = Mathf.Min(weapon.InsightsDistance(target), distance);
			}
			return distance != float.MaxValue;
		}

		public ShipWeaponController GetWeapon (string name)
		{
			return Weapons.Where(weapon => weapon.Name == name).FirstOrDefault();
		}
		
		public bool SpecialWeaponIsReady()
		{
			ShipWeaponController specialWeapon = GetWeapon("specialWeapon");
			return specialWeapon != null && specialWeapon.IsReady();
		}
		
		public bool HasSpecialWeapon()
		{
			return GetWeapon("specialWeapon") != null;
		}
		
		/// <summary>
		/// The side-weapon methods expect both "leftWeapon" and "rightWeapon" to exist. The
		/// special-weapon methods handle a missing weapon.
		/// </summary>
		public float SideWeaponInsight(Vector3 target)
		{
			ShipWeaponController leftWeapon	= GetWeapon("leftWeapon");
			ShipWeaponController rightWeapon = GetWeapon("rightWeapon");
			
			float rightDistance = rightWeapon.InsightsDistance(target);
			float leftDistance = leftWeapon.InsightsDistance(target);
			
			return Mathf.Min(rightDistance, leftDistance);
		}
		
		/// <summary>
		/// Uses the side nearer the target (left on ties) and treats the shot as fired horizontally
		/// from its first muzzle's height. Range is fall time sqrt(2h/9.8) times muzzle speed. For
		/// example, h 4.9 gives 1 s, and speed 30 gives 30 units.
		/// </summary>
		public float GetSideWeaponReach(Vector3 target)
		{
			ShipWeaponController leftWeapon	= GetWeapon("leftWeapon");
			ShipWeaponController rightWeapon = GetWeapon("rightWeapon");
			
			float rightDistance = rightWeapon.InsightsDistance(target);
			float leftDistance = leftWeapon.InsightsDistance(target);
			
			float muzzleVelocity = rightDistance < leftDistance ? rightWeapon.Speed : leftWeapon.Speed;
			float height = rightDistance < leftDistance ? rightWeapon.Muzzles[0].position.y : leftWeapon.Muzzles[0].position.y;
			
			const float gravity = 9.8f;
			float timeToGround = Mathf.Sqrt(2 * height / gravity);
			
			return timeToGround * muzzleVelocity;
		}
		
		public bool SideWeaponIsReady()
		{
			ShipWeaponController leftWeapon	= GetWeapon("leftWeapon");
			ShipWeaponController rightWeapon = GetWeapon("rightWeapon");
			
			return leftWeapon.IsReady() && rightWeapon.IsReady();
		}
		
		/// <summary>
		/// Fires the left battery when the target lies ahead of the left muzzle's forward axis, and
		/// the right battery otherwise. The result reports readiness, not the value returned by
		/// Fire.
		/// </summary>
		public bool SideFire(Vector3 target)
		{
			ShipWeaponController leftWeapon	= GetWeapon("leftWeapon");
			ShipWeaponController rightWeapon = GetWeapon("rightWeapon");
			
			if (!this.SideWeaponIsReady())
				return false;
			
			if (Vector3.Dot(target - leftWeapon.Muzzles[0].position, leftWeapon.Muzzles[0].forward) > 0)
				leftWeapon.Fire();
			else
				rightWeapon.Fire();
			
			return true;
		}
		
		public float SpecialWeaponInsight(Vector3 target)
		{
			ShipWeaponController specialWeapon = GetWeapon("specialWeapon");
			return specialWeapon == null ? float.MaxValue : specialWeapon.InsightsDistance(target);
		}
		
		public bool SpecialFire()
		{
			ShipWeaponController specialWeapon = GetWeapon("specialWeapon");
			return specialWeapon != null && specialWeapon.Fire();
		}

		public virtual bool Fire(string name)
		{
			ShipWeaponController weapon = GetWeapon(name);
			return weapon != null && weapon.Fire();
		}

		public virtual void Explode () 
		{
			this.taskConfiguredManager.Execute("ExplodeShip", new {shipExplodedTr = transform}, string.Empty);
		}

		/// <summary>
		/// The angle is signed by the cross product's y: positive when Direction lies to the right
		/// of forward. Inside a 1-degree dead zone no steering is applied. Otherwise a sideways
		/// impulse is applied at RudderDistance along the ship's forward axis. Forward thrust and
		/// wind are added as impulses on every step.
		/// </summary>
		public virtual void UpdateMovement ()
		{
			float angle = Vector3.Angle(transform.forward, Direction) * Mathf.Sign(Vector3.Cross(transform.forward, Direction).y);
			
			Vector3 torque = Vector3.zero;
			if (Mathf.Abs(angle) > 1f) {
				torque = Mathf.Sign(angle) * RotationSpeed * Vector3.up;
				GetComponent<Rigidbody>().AddForceAtPosition(transform.right * Mathf.Sign(angle) * RotationSpeed, transform.position + transform.forward * Definition.RudderDistance, ForceMode.Impulse);
			}
	
			GetComponent<Rigidbody>().AddForce(transform.forward * LinearSpeed, ForceMode.Impulse);
			GetComponent<Rigidbody>().AddForce(this.SeaCombatManager.WindForce, ForceMode.Impulse);
			
			Position = GetComponent<Rigidbody>().position;
		}
		
		public virtual void UpdateSkills()
		{
			foreach (IShipSkill skill in Skills)
				skill.Update(this);
		}
		
		/// <summary>
		/// Past radius 100 from the world origin, the heading is forced back toward the origin.
		/// </summary>
		protected virtual bool CheckLimits (ref Vector3 targetDir)
		{
			Vector3 shipPosition = Position;
			
			float magnitude = shipPosition.magnitude;
			if (magnitude > 100) {
				targetDir = -Position.normalized;
				return true;
			}
			
			return false;
		}
		
		private void DisableHelm (Transform tr)
		{
			helmDisabledStartTime = UnityEngine.Time.time;
			opponentHit = tr;
		}
		
		private bool IsHelmDisabled ()
		{
			return Time.time - helmDisabledStartTime < USER_DISABLED_DURATION;
		}
		
		/// <summary>
		/// While the helm window is open, the heading points straight away from the ship that was
		/// hit.
		/// </summary>
		private bool CheckHelmDisabled (ref Vector3 targetDir)
		{
			if (IsHelmDisabled() && opponentHit != null) {
				targetDir = Vector3.Normalize(Position - opponentHit.position);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Heading is kept horizontal. A target at the ship's own position gives a zero heading.
		/// </summary>
		public void MoveTo(Vector3 target)
		{
			Vector3 dir = (target - Position);
	        dir.y = 0f;
	        this.currentDirection = Vector3.Normalize(dir);
		}
		
		/// <summary>
		/// Priority is: return inside the limits, then back off after a collision, and only
		/// otherwise let the AI choose. Because of short-circuiting, the helm check is skipped
		/// while the ship is out of bounds.
		/// </summary>
		public virtual void UpdateState()
		{
			if (!CheckLimits(ref currentDirection) && !CheckHelmDisabled(ref currentDirection))
				UpdateBehaviour();
			
			currentDirection.y = 0;
			Direction = currentDirection;
			UpdateMovement();
			UpdateSkills();
		}

		/// <summary>
		/// Adds a Rigidbody if one is missing, so this can be called before Init's CreatePhysics.
		/// </summary>
		public void SetPosition(Vector3 position)
		{
			if (GetComponent<Rigidbody>() == null)
				gameObject.AddComponent<Rigidbody>();
			
			Position = position;
			GetComponent<Rigidbody>().position = position;
		}

		protected override void Updating ()
		{
			base.Updating ();
		}
		
		protected override void FixedUpdating ()
		{
			base.FixedUpdating ();
			
			if (!Paused)
				UpdateState();
		}
		
		/// <summary>
		/// The balloon and the radar live outside this ship's hierarchy (the radar sits under the
		/// popups panel), so they are destroyed here explicitly.
		/// </summary>
		protected override void Removing()
		{
			this.StopAllCoroutines();
			
			if (this.healthBalloon != null)
			{
				Destroy(this.healthBalloon.gameObject);
				this.healthBalloon = null;
			}
			
			if (this.radar != null)
			{
				Destroy(this.radar);
				this.radar = null;
			}
			
			base.Removing ();
		}

		/// <summary>
		/// A kinematic body stops reacting to the impulses and collisions that the physics step
		/// applies.
		/// </summary>
		public void PauseBody()
		{
			GetComponent<Rigidbody>().isKinematic = true;
		}
	}
}
