// Stands in for NGUI's UIAtlas: a texture with named sprites; atlases are art, so they come blank.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	/// <summary>
	/// The atlas texture's width in pixels.
	/// </summary>
	public int sizeX
	{
		get { return texture != null ? texture.width : 0; }
	}

	/// <summary>
	/// The atlas texture's height in pixels.
	/// </summary>
	public int sizeY
	{
		get { return texture != null ? texture.height : 0; }
	}

	/// <summary>
	/// The sprite of that name; null when the atlas has none.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(sprite => sprite.name == name);
	}
}
