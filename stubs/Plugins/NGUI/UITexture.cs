// Stands in for NGUI's UITexture: a widget that shows a whole texture; its texture and material start
// blank, the placeholders of the missing art that a prefab's texture widget holds.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture = new Texture2D();
	public Material material = new Material();
}
