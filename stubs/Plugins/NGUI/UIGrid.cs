// Stands in for NGUI's UIGrid: places its children in cells, row by row, on Reposition.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
		Custom
	}

	/// <summary>
	/// How the children are ordered before they are placed. None keeps their order; Custom (what a
	/// grid starts with) orders them by onCustomSort when it is set, else keeps their order.
	/// </summary>
	public Sorting sorting = Sorting.Custom;

	public Comparison<Transform> onCustomSort;

	/// <summary>
	/// Cells in a row; 0 puts every child in one row.
	/// </summary>
	public int maxPerLine;

	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>
	/// Set to have the grid placed on its next update.
	/// </summary>
	public bool repositionNow;

	private void Start()
	{
		Reposition();
	}

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// The active children, in the grid's order.
	/// </summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		switch (sorting)
		{
			case Sorting.Alphabetic:
				list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
				break;
			case Sorting.Horizontal:
				list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
				break;
			case Sorting.Vertical:
				list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
				break;
			case Sorting.Custom:
				if (onCustomSort != null)
				{
					list.Sort(onCustomSort);
				}
				break;
		}
		return list;
	}

	/// <summary>
	/// Puts the transform under the grid and places the grid again.
	/// </summary>
	public void AddChild(Transform trans)
	{
		if (trans != null)
		{
			trans.parent = transform;
			Reposition();
		}
	}

	/// <summary>
	/// Takes the transform out of the grid and places the rest again; false when it was not in the grid.
	/// </summary>
	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform)
		{
			return false;
		}
		t.parent = null;
		Reposition();
		return true;
	}

	/// <summary>
	/// Places the children in cells from the top left: left to right, then down a row after maxPerLine cells.
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
		}
	}
}
