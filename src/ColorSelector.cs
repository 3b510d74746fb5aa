/*
 * Tints this object's widget with one colour picked by index from the colors array.
 */
using UnityEngine;

public class ColorSelector : MonoBehaviour
{
    public Color[] colors;

    public void SetColor(int index)
    {
        // Clamps the index into range, so with three colours 5 becomes 2; the length check keeps
        // an empty array from being indexed.
        index = Mathf.Clamp(index, 0, colors.Length - 1);

        if (colors.Length > 0)
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = colors[index];
            }
        }
    }
}
