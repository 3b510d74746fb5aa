// Stands in for NGUI's UIBasicSprite: the base of sprites and textures, with its fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField]
	private float mFillAmount = 1f;

	/// <summary>
	/// How much of a filled sprite shows, from 0 to 1.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
