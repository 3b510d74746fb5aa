/*
 * Marker component: a filter's search registers nothing for its object but still scans that
 * object's children.
 */
using UnityEngine;

public class UIInteractionFilterIgnore : MonoBehaviour {
}
