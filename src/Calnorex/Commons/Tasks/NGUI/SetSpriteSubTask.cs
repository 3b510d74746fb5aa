/*
 * Updates a UISprite under the "source" transform, optionally swapping its atlas and sprite name,
 * and finishes after one frame. The sprite is the first UISprite in the hierarchy or is looked up
 * by "path".
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;

namespace Calnorex.Commons.Tasks.NGUI
{
	/// <summary>
	///Set sprite.
	/// </summary>
	public class SetSpriteSubTask : AbstractSubTask
	{
		public SetSpriteSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters)
		{
		}
		
		public override bool AtOnce()
		{
			return true;
		}
	
		public override IEnumerator Update()
		{
			UnityEngine.Transform tr = TryGetParameterValue<UnityEngine.Transform>("source", null);
			string spriteName = TryGetParameterValue<string>("spriteName", string.Empty);
			string atlasName = TryGetParameterValue<string>("atlasName", string.Empty);
			string path = TryGetParameterValue<string>("path", string.Empty);
			// The "snap" parameter, true by default, controls the MakePixelPerfect call below.
			bool makePixelPerfect = TryGetParameterValue<bool>("snap", true);
			
			if (tr == null) {
				throw new ArgumentNullException("source Transform not defined.");
			}
			
			UISprite sprite;
			if (string.IsNullOrEmpty(path)) {
				sprite = tr.GetComponentInChildren<UISprite>();
			} else {
				sprite = tr.gameObject.GetComponentByName<UISprite>(path);
			}
			if (sprite == null) {
				throw new ArgumentNullException("UISprite not found.");
			}
			
			// The atlas is replaced before the sprite name, so the new name is taken from the new
			// atlas. An empty atlasName keeps the current atlas.
			if (!string.IsNullOrEmpty(atlasName)) {
				sprite.atlas = NGUIUtils.FindAtlas(atlasName);
			}
			
			if (!string.IsNullOrEmpty(spriteName)) {
				sprite.spriteName = spriteName;
				// Pixel-perfect sizing only happens when a sprite name was given.
				if (makePixelPerfect) {
                    sprite.MakePixelPerfect();

				}
			}
			
			yield return null;
		}
	}
}
