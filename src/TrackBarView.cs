using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// A row of marks, one a card of a carousel, with the current card's mark checked. Tapping a mark
/// tells OnMarkSelected its index.
/// </summary>
public class TrackBarView : MonoBehaviour
{
	public GameObject markPrefab;
	public UIGrid grid;

	public Action<int> OnMarkSelected;

	private List<UIToggle> marks = new List<UIToggle>();

	public void SetMarks(int count)
	{
		for (int i = 0; i < count; i++)
		{
			int index = i;
			GameObject mark = markPrefab != null ? (GameObject)Instantiate(markPrefab) : new GameObject("mark" + i);
			mark.transform.AttachToParent(grid != null ? grid.transform : transform);
			UIToggle toggle = mark.GetComponent<UIToggle>() ?? mark.AddComponent<UIToggle>();
			UIButton button = mark.GetComponent<UIButton>() ?? mark.AddComponent<UIButton>();
			EventDelegate.Add(button.onClick, () => HandleMarkClick(index));
			marks.Add(toggle);
		}
		if (grid != null)
			grid.Reposition();
	}

	public void CheckButton(int index)
	{
		for (int i = 0; i < marks.Count; i++)
			marks[i].value = i == index;
	}

	private void HandleMarkClick(int index)
	{
		CheckButton(index);
		if (OnMarkSelected != null)
			OnMarkSelected(index);
	}
}
