// Stands in for NGUI's UIInput: a text field; what is typed, or what the game sets, shows in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	private string mValue = "";

	/// <summary>
	/// The field's text; setting it, as typing does, writes it into the field's label.
	/// </summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = mValue;
			}
		}
	}
}
