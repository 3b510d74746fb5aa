// Stands in for NGUI's UIProgressBar: a value from 0 to 1 shown as the fill of its foreground sprite.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;

	[SerializeField]
	private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
			if (sprite != null)
			{
				sprite.fillAmount = mValue;
			}
		}
	}
}
