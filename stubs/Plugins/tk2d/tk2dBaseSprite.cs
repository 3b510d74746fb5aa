// Stands in for 2D Toolkit's tk2dBaseSprite: the base of its sprites.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>The tint of the sprite; kept, nothing is drawn.</summary>
	public Color color { get; set; } = Color.white;
}
