using UnityEngine;

/// <summary>
/// Gives every 2D Toolkit sprite under it, inactive ones too, the alpha it holds, which an
/// animation changes; RefreshAlpha applies it at once.
/// </summary>
public class AnimatedTK2DAlphaRecursive : MonoBehaviour
{
	public float alpha = 1f;

	private float applied = -1f;

	void LateUpdate()
	{
		if (alpha != applied)
		{
			RefreshAlpha();
		}
	}

	public void RefreshAlpha()
	{
		foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
		{
			Color color = sprite.color;
			color.a = alpha;
			sprite.color = color;
		}
		applied = alpha;
	}
}
