// Stands in for NGUI's UIButtonScale: scales a button while it is pressed; a tap is over before it shows.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
