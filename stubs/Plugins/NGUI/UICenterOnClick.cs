// Stands in for NGUI's UICenterOnClick: a click on this child centres it in its scroll view.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
	/// <summary>
	/// Centres this child while the UICenterOnChild above it is enabled.
	/// </summary>
	private void OnClick()
	{
		UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
		if (center != null && center.enabled)
		{
			center.CenterOn(transform);
		}
	}
}
