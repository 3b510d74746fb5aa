// Stands in for 2D Toolkit's tk2dSpriteCollectionData: a collection of sprites.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
