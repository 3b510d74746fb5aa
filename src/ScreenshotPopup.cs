/*
 * Screen-blocking popup without a close button that shows a screenshot. It scales the widget to
 * the image's aspect ratio and destroys the texture on close.
 */
using System;
using UnityEngine;
using Calnorex.Commons.Popups;

public class ScreenshotPopup : GamePopup {

	public UITexture texture;

	public ScreenshotPopup () {
		this.LayerType = PopupLayerType.UI_2D;
		this.BlockScreen = true;
		this.CloseButtonEnabled = false;
	}

	protected override void Init () {
		base.Init();

		this.RefreshLocalization();
	}

	public void FillData (Texture2D screenshot) {
		this.texture.mainTexture = screenshot;

		// Prevent poor quality image
		if (this.texture.height < this.texture.width) {
			// Keeps the widget's longer side and scales the other to the image ratio. Example: a
			// widget 800 wide and a 1600x900 shot give a height of 900 × 800/1600 = 450.
			this.texture.height = Mathf.RoundToInt(screenshot.height * ((float)this.texture.width / (float)screenshot.width));
		} else {
			this.texture.width = Mathf.RoundToInt(screenshot.width * ((float)this.texture.height / (float)screenshot.height));
		}
	}

	public override void Close () {
		// The texture passed to FillData is destroyed here, so callers must not use it after the
		// popup closes.
		UnityEngine.Object.Destroy(this.texture.mainTexture);
		this.texture.mainTexture = null;
		base.Close();
	}
}
