/*
 * Raises a storage alert that offers either an action on an existing storage building or a store
 * action without one. Both setup methods set the localization key with the item name and build an
 * icon path, and SetStorageDataUpgrade also fetches the item's interaction strategy, which
 * OkPressed runs after closing. A setup method must run before Init, because Init loads the icon
 * texture from the stored path.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Models.Trades;
using Calnorex.Commons.Models.Views.Definitions;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Resolver;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Interaction;
using Calnorex.Game.Facades.Items;

public class StorageAlertPopup : GamePopup {

		private string iconPath;
		private InteractionStrategy strategy;
		protected CameraInput cameraInput;
		private bool hasStorageBuilding;
		private bool isUpgrading;
		private ViewDefinition viewDefinition;

		public StorageAlertPopup() {
				BlockScreen = true;
				CloseButtonEnabled = false;
				CloseOnBackgroundClick = false;
		}

		protected override bool CloseOnCameraInput {
				get {
						return true;
				}
		}

		protected override void Init() {
				base.Init();
				this.cameraInput = Context.Instance.GetObject<CameraInput>(ObjectsIDS.cameraInput);
				InitTexture();
		}

		public void SetStorageDataUpgrade(ViewDefinition viewDefinition, int itemId, string localizationKey, bool isUpgrading) {
				this.viewDefinition = viewDefinition;
				this.isUpgrading = isUpgrading;
				SetupLocalization(localizationKey, viewDefinition);
				// The path is the view type's folder plus "Textures/" plus the resolved icon name;
				// InitTexture appends ".png" when loading.
				this.iconPath = viewDefinition.Type.Path + @"Textures/" + NameResolver.Resolve(viewDefinition.IconName);
				GameItemFacade gameItemFacade = Context.Instance.GetObject<GameItemFacade>(ObjectsIDS.itemFacade);
				hasStorageBuilding = true;
				this.strategy = gameItemFacade.GetItemInteractionStrategy(itemId);
				// The OK button's icon shows which setup was used: upgradeIcon here, warehouseIcon
				// in SetStorageDataStore.
				UnityUtils.GetComponentByName<UISprite>(gameObject, @"btnOk/icon/checkIcon").spriteName = "upgradeIcon";
		}

		public void SetStorageDataStore(ViewDefinition viewDefinition, int firstStorageCode, string localizationKey) {
				SetupLocalization(localizationKey, viewDefinition);
				this.iconPath = viewDefinition.Type.Path + @"Textures/" + NameResolver.Resolve(viewDefinition.IconName);
				hasStorageBuilding = false;
				UnityUtils.GetComponentByName<UISprite>(gameObject, @"btnOk/icon/checkIcon").spriteName = "warehouseIcon";
		}

		private void SetupLocalization(string key, ViewDefinition viewDefinition) {
				this.viewDefinition = viewDefinition;
				SetLocalizationKey(key);
				Dictionary<string, object> resplaceObj = new Dictionary<string, object>();
				resplaceObj.Add("itemName", viewDefinition.Name);
				RefreshLocalization(resplaceObj);
		}
		#region Model View Controller

		private Dictionary<string, object> GetReplaceObj() {
				Dictionary<string, object> replaceObj = new Dictionary<string, object>();
				replaceObj.Add("itemName", viewDefinition.Name);
				return replaceObj;
		}

		#endregion

		private void InitTexture() {
				UITexture iconTexture = UnityUtils.GetComponentByName<UITexture>(gameObject, @"icon");
				if (!string.IsNullOrEmpty(iconPath)) {
						// An empty path or a failed load leaves the texture the prefab already
						// has.
						Texture2D icon = AssetsManager.Load2<Texture2D>(iconPath + ".png");
						if (icon != null) {
								iconTexture.mainTexture = icon;
						}
				}
		}

		public void OkPressed() {
				Close();
				// With a storage building, isUpgrading false runs UpgradeAction and true runs
				// ChainedAction; the popup is already closed when either runs.
				if (hasStorageBuilding) {
						if (!isUpgrading) {
								this.strategy.UpgradeAction();
						} else {
								this.strategy.ChainedAction();
						}
				} else {
						Debug.LogError("TODO");
				}
		}

}
