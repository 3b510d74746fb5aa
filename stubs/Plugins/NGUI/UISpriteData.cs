// Stands in for NGUI's UISpriteData: where one sprite sits in its atlas, in pixels.
public class UISpriteData
{
	public string name;
	public int x;
	public int y;
	public int width;
	public int height;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
}
