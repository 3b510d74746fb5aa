// Stands in for NGUI's UIPanel: holds widgets, orders them by depth and clips them to its region.
using UnityEngine;

public class UIPanel : UIRect
{
	public int depth;

	[SerializeField]
	private float mAlpha = 1f;

	/// <summary>
	/// The clip region's centre (x, y) and size (z, w) in the panel's space; no size means no clipping.
	/// </summary>
	public Vector4 baseClipRegion;

	/// <summary>
	/// How far the clipped content has moved inside the region.
	/// </summary>
	public Vector2 clipOffset;

	public Vector2 clipSoftness = new Vector2(4f, 4f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// The clip region's corners; a panel that does not clip covers the screen.
	/// </summary>
	public override Vector3[] worldCorners
	{
		get
		{
			bool clips = baseClipRegion.z > 0f && baseClipRegion.w > 0f;
			float cx = clips ? baseClipRegion.x + clipOffset.x : 0f;
			float cy = clips ? baseClipRegion.y + clipOffset.y : 0f;
			float x = (clips ? baseClipRegion.z : Screen.width) * 0.5f;
			float y = (clips ? baseClipRegion.w : Screen.height) * 0.5f;
			return new Vector3[]
			{
				transform.TransformPoint(new Vector3(cx - x, cy - y, 0f)),
				transform.TransformPoint(new Vector3(cx - x, cy + y, 0f)),
				transform.TransformPoint(new Vector3(cx + x, cy + y, 0f)),
				transform.TransformPoint(new Vector3(cx + x, cy - y, 0f))
			};
		}
	}

	/// <summary>
	/// Nothing is drawn, so no draw call waits to be rebuilt.
	/// </summary>
	public void SetDirty()
	{
	}

	public void Refresh()
	{
		SetDirty();
	}

	protected override void OnAnchor(float left, float bottom, float right, float top)
	{
		Vector3 pos = transform.localPosition;
		baseClipRegion = new Vector4((left + right) * 0.5f - pos.x - clipOffset.x, (bottom + top) * 0.5f - pos.y - clipOffset.y, right - left, top - bottom);
	}
}
