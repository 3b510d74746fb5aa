/*
 * Shows how many of each tool the player has: every view definition tagged "Tool" is matched to a
 * child object of the same name, whose "back/quantity" label gets the stock count.
 */
using Calnorex.Commons.Facades.Stocks;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Utils.Unity;

public class ToolsPopup : GamePopup {

		public ToolsPopup() {
				CloseButtonEnabled = false;
				BlockScreen = true;
		}

		private StockFacade StockFacade {
				get;
				set;
		}

		protected override void Init() {
				base.Init();
				RefreshToolsQuanity();
		}

		public void RefreshToolsQuanity() {
				ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
				var tools = viewSettings.GetViewDefinitionsByTag("Tool");

				foreach (var view in tools) {
						SetToolQuantity(UnityUtils.GetGameObjectByName(this.gameObject, view.Name), StockFacade.GetQuantity(view.Code));
				}
		}

		public void SetToolQuantity(UnityEngine.GameObject go, int count) {
				UnityUtils.GetComponentByName<UILabel>(go, "back/quantity").text = count.ToString();
		}
}
