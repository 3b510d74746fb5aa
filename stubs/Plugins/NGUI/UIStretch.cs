// Stands in for NGUI's UIStretch: stretches a widget from its initial size.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public Vector2 initialSize = Vector2.one;
}
