// Stands in for 2D Toolkit's tk2dStaticSpriteBatcher: sprites baked into one mesh.
using UnityEngine;

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
}
