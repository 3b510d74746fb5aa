// Stands in for NGUI's UIInput: a text field; it keeps the text the game sets.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}
