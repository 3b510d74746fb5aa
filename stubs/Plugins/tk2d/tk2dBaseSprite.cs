// Stands in for 2D Toolkit's tk2dBaseSprite: the base of its sprites.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
}
