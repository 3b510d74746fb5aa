// Stands in for NGUI's UIStretch: stretches a widget from its initial size. No prefab of the game has one, so it
// is abstract: a placeholder's probe for it finds none instead of making a stretch for a sprite with no atlas.
using UnityEngine;

public abstract class UIStretch : MonoBehaviour
{
	public Vector2 initialSize = Vector2.one;
}
