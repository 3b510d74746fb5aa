// Stands in for NGUI's UIDrawCall: the meshes that draw panels; the stand-in draws nothing and keeps none.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	/// <summary>
	/// Frees the draw calls no panel uses; there are none to free.
	/// </summary>
	public static void ReleaseInactive()
	{
	}
}
