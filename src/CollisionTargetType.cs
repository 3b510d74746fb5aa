/// <summary>
/// What a collider of the sea combat is, to tell what hit what.
/// </summary>
public enum CollisionTargetType
{
	Ship,
	Water,
	Projectile
}
