// Stands in for NGUI's UIDragScrollView: hands drags on its object to the scroll view; the player does not drag.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
