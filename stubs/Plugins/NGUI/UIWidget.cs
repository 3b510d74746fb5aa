// Stands in for NGUI's UIWidget: a rectangle of the UI with a size, color and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;

	/// <summary>
	/// Drawing order within the panel.
	/// </summary>
	public int depth;

	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>
	/// The panel this widget belongs to.
	/// </summary>
	public UIPanel panel
	{
		get { return GetComponentInParent<UIPanel>(); }
	}

	/// <summary>
	/// The widget's rectangle is centred on its transform.
	/// </summary>
	public override Vector3[] worldCorners
	{
		get
		{
			float x = width * 0.5f;
			float y = height * 0.5f;
			return new Vector3[]
			{
				transform.TransformPoint(new Vector3(-x, -y, 0f)),
				transform.TransformPoint(new Vector3(-x, y, 0f)),
				transform.TransformPoint(new Vector3(x, y, 0f)),
				transform.TransformPoint(new Vector3(x, -y, 0f))
			};
		}
	}

	/// <summary>
	/// Puts the widget on whole units.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}

	/// <summary>
	/// Nothing is drawn, so no geometry waits to be rebuilt.
	/// </summary>
	public void MarkAsChanged()
	{
	}

	public void SetDirty()
	{
		MarkAsChanged();
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
		Vector3 scale = transform.localScale;
		width = Mathf.RoundToInt((right - left) / (scale.x != 0f ? scale.x : 1f));
		height = Mathf.RoundToInt((top - bottom) / (scale.y != 0f ? scale.y : 1f));
	}
}
