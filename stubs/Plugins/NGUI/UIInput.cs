// Stands in for NGUI's UIInput: a text field; what is typed, or what the game sets, shows in its label, and a change of it
// is raised as the field's onChange.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	private string mValue = "";

	/// <summary>
	/// The field's text; setting it, as typing does, writes it into the field's label. A change runs the field's onChange:
	/// the message OnChange to the scripts of its object, where a prefab file's "> Method" on the field wires it.
	/// </summary>
	public string value
	{
		get { return mValue; }
		set
		{
			bool changed = mValue != (value ?? "");
			mValue = value ?? "";
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = mValue;
			}
			if (changed)
			{
				SendMessage("OnChange", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
