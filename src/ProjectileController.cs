/*
 * Launch and damage fields that projectile subclasses set and read.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour
{
	public Vector3 startVelocity;
	public Vector3 angularVelocity;
	public string team;
	public float damage;
	public Transform parent;
}
