/*
 * Keeps layer names as string constants so code shares one spelling. Default, TransparentFX,
 * Ignore Raycast, Water and UI are Unity's built-in layers.
 */
namespace Calnorex.Commons.Layers
{
	public class UnityLayers
	{
		public const string DEFAULT = "Default";
		public const string DRAG = "Drag";
		public const string INTERACTIVE = "Interactive";
		public const string UI = "UI";
		public const string VIEW = "View";
		public const string CHAR_PORTRAIT = "CharPortrait";
		public const string TRANSPARENT_FX = "TransparentFX";
		/// <summary>
		/// The space is part of Unity's built-in layer name.
		/// </summary>
		public const string IGNORE_RAYCAST = "Ignore Raycast";
		public const string WATER = "Water";
		public const string ESTE_LAYER = "EsteLayer";
		public const string BACK = "Back";
		public const string SHADOWS = "Shadows";
		public const string GROUNDFLOOR = "Groundfloor";
	}
}
