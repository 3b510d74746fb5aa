using UnityEngine;
using System;
using System.Collections.Generic;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// The marks under a carousel, one per card: the mark of the card shown is checked, and a tap on
/// a mark hands its index to OnMarkSelected.
/// </summary>
public class TrackBarView : MonoBehaviour
{
	public GameObject markPrefab;
	public Action<int> OnMarkSelected;
	private readonly List<UIToggle> marks = new List<UIToggle>();

	public void SetMarks(int count)
	{
		for (int i = marks.Count; i < count; i++)
		{
			var go = Instantiate(markPrefab);
			go.transform.AttachToParent(transform);
			int index = i;
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, () => SelectMark(index));
			marks.Add(go.GetComponent<UIToggle>());
		}
		GetComponent<UIGrid>().Reposition();
	}

	public void CheckButton(int index)
	{
		for (int i = 0; i < marks.Count; i++)
		{
			marks[i].value = i == index;
		}
	}

	private void SelectMark(int index)
	{
		CheckButton(index);
		if (OnMarkSelected != null)
		{
			OnMarkSelected(index);
		}
	}
}
