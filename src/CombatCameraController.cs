/*
 * Moves GameCamera between CombatCameraNode poses, easing position, rotation and field of view
 * separately, and can add a sideways sine wobble and a shake done by an added Shaker component.
 * Move is a coroutine that pauses any wobble during travel and restarts it after, and
 * SetCameraValues leaves untouched any channel the node holds as null.
 */
using Calnorex.Commons.Injection;
using UnityEngine;
using System.Collections;
using SC = Calnorex.Commons.Utils.View.Easing.Float;

public class CombatCameraController : UpdateableActor, ICameraController, IShakeable
{
	public Camera GameCamera;
	private CombatManager combatManager;
	/// <summary>
	/// Non-null while Wobbling runs; IsWobbling reads it.
	/// </summary>
	private Coroutine woobleCorroutine;
	private Vector3 wobbleStartPos;
	public float WobbleSpeed = 0.25f;
	public float WobbleSize = 0.5f;
	public float ShakeDuration = 0.4f;
	public Vector3 ShakeForce = new Vector3(0.1f,0.1f,0);
	private Shaker shaker;
	
	public override bool RequiresContext {
		get {
			return false;
		}
	}

	public CombatCameraNode MainNode { get; private set; }

	public bool IsWobbling {
		get { return woobleCorroutine != null; }
	}

	protected override void Init ()
	{
		base.Init ();
		shaker = gameObject.AddComponent<Shaker>();
		combatManager = Context.Instance.GetObject<CombatManager> ("combatManager");
	}

	/// <summary>
	/// As an iterator it does nothing unless run with StartCoroutine or stepped through. The start
	/// pose is snapshotted once, so each frame interpolates from it; a target equal to the current
	/// pose ends at once without changing MainNode.
	/// </summary>
	public IEnumerator Move(CombatCameraNode target, float? travelTime = null, string traslationEasingType = "EaseNone", string rotationEasingType = "EaseNone", string fovEasingType = "EaseNone", bool isMainNode = false)
	{
		CombatCameraNode currentNode = GetCurrentNode();

		if (!currentNode.Equals(target))
		{
			if (isMainNode)
			{
				MainNode = target;
			}

			bool wasWobbling = IsWobbling;

			// Stopping puts the camera back at its unwobbled position before travel; the restart
			// at the end takes the new position as the wobble centre.
			SetWobbling(false);

			// A null or non-positive travelTime snaps straight to the target.
			if (travelTime.HasValue && travelTime.Value > 0) {
				var traslationEasing = SC.EaseByType[traslationEasingType];
				var rotationEasing = SC.EaseByType[rotationEasingType];
				var fovEasing = SC.EaseByType[fovEasingType];
				var elapsedTime = 0f;
				
				while (elapsedTime < travelTime.Value)
				{
					elapsedTime += Time.deltaTime;
					
					SetCameraValues(CombatCameraNode.Lerp(currentNode, target, elapsedTime / travelTime.Value, traslationEasing, rotationEasing, fovEasing));
					
					yield return null;
				}
					
				// elapsedTime / travelTime can pass 1 on the last frame, so the target is set
				// exactly once the loop ends.
				SetCameraValues(target);
			} else {
				SetCameraValues(target);
			}

			SetWobbling(wasWobbling);
		}
	}

	private void SetCameraValues(CombatCameraNode node)
	{
		SetCameraValues(node.Position, node.Rotation, node.FOV);
	}

	private void SetCameraValues(Vector3? position = null, Vector3? rotation = null, float? fov = null)
	{
		Quaternion? q = null;
		if(rotation != null)
			q = Quaternion.Euler(rotation.Value);
		SetCameraValues(position, q, fov);
	}
	
	private void SetCameraValues(Vector3? position = null, Quaternion? rotation = null, float? fov = null)
	{
		if (position != null)
			GameCamera.transform.position = position.Value;
		if (rotation != null)
			GameCamera.transform.rotation = rotation.Value;
		if (fov != null)
			GameCamera.fieldOfView = fov.Value;
	}

	private CombatCameraNode GetCurrentNode()
	{
		return new CombatCameraNode(GameCamera.transform.position, GameCamera.transform.rotation, GameCamera.fieldOfView);
	}

	public void SetWobbling(bool value)
	{
		if (IsWobbling != value)
		{
			if (value)
			{
				// StartCoroutine runs Wobbling up to its first yield at once, so wobbleStartPos is
				// set before this returns.
				woobleCorroutine = StartCoroutine(Wobbling());
			}
			else
			{
				StopCoroutine(woobleCorroutine);
				GameCamera.transform.localPosition = wobbleStartPos;
				
				woobleCorroutine = null;
			}
		}
	}

	private IEnumerator Wobbling()
	{
		float elapsedTime = 0;
		Vector3 startingPos = GameCamera.transform.localPosition;
		wobbleStartPos = startingPos;
		float wobble = 0;

		while (true)
		{
			elapsedTime += Time.deltaTime;
			// With WobbleSpeed 0.25 one full swing takes 2π/0.25 ≈ 25 s, and the offset stays
			// within ±WobbleSize along the camera's right axis.
			wobble = Mathf.Sin(elapsedTime * WobbleSpeed) * WobbleSize;
			GameCamera.transform.localPosition = startingPos + GameCamera.transform.right * wobble;
			
			yield return null;
		}
	}
	
	protected override void Removing()
	{
		base.Removing();
		// Puts the camera back at its unwobbled position when the actor is removed.
		SetWobbling(false);
	}

	public void DoShake(Vector3 force, float? duration)
	{
		shaker.Shake(force, duration);
	}
	public void DoShake()
	{
		DoShake(ShakeForce, ShakeDuration);
	}
	public void StopShaking()
	{
		shaker.Stop();
	}

#region ICameraController implementation
	
	public bool IsKinematic { get; set; }
		
	public float GetCurrentLinearZoom ()
	{
		return 1;
	}
	
	public Vector3 GetScreenPosition (Vector3 worldPos)
	{
		return this.GetCamera ().WorldToScreenPoint (worldPos);
	}
	
	public Camera GetCamera () {

		if (GameCamera == null)
		{
			// Falls back to a Camera on the same GameObject when GameCamera is unset.
			return GetComponent<Camera>();
		}
		return GameCamera;
	}
	
	public float MinZoom { get; set; }
	public float MaxZoom { get; set; }
#endregion
}
