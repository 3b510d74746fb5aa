// Stands in for NGUI's UILabel: a widget that shows a text; nothing is drawn, so no text is cut.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";

	/// <summary>
	/// Colour of the outline or shadow.
	/// </summary>
	public Color effectColor = Color.black;

	/// <summary>
	/// The dynamic font the text is set in: on a label that a prefab file names, the missing art's blank one.
	/// </summary>
	public Font trueTypeFont;

	/// <summary>
	/// The text as it fits the label: all of it, since no font measures it.
	/// </summary>
	public string processedText
	{
		get { return text ?? ""; }
	}
}
