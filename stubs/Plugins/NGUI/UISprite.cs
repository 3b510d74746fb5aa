// Stands in for NGUI's UISprite: a widget that shows one sprite of an atlas, by name.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>
	/// Takes the sprite's own size from the atlas, padding included, when the atlas knows the sprite.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UISpriteData data = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (data != null)
		{
			width = data.width + data.paddingLeft + data.paddingRight;
			height = data.height + data.paddingTop + data.paddingBottom;
		}
		base.MakePixelPerfect();
	}
}
