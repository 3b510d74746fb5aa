using UnityEngine;

/// <summary>
/// A toggle of a group (a tab, a filter, a gender): the popup that owns the group sets which one is selected,
/// and the selected one shows its selection mark.
/// </summary>
public class Selectable : MonoBehaviour
{
	public GameObject SelectedContainer;

	private bool selected;
	public bool Selected
	{
		get { return selected; }
		set
		{
			selected = value;
			SelectedContainer.SetActive(selected);
		}
	}
}
