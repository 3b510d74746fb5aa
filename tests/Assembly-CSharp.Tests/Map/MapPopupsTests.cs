/*
 * Shows a map popup through the game's popup manager and checks the rows it builds. The
 * constructor adds the popup objects to the map's context and reads the task settings. It then
 * builds an NGUI root with a LayerManager and a camera tagged NGUI2D, and lets one frame run
 * before any popup is made.
 */
using System.Linq;
using Calnorex.Commons.Popups;
using Calnorex.Commons.Settings.Parsers;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Map
{
	/// <summary>
	/// The map's popups, made from their prefab files by the game's popup manager on the layers of
	/// the interface.
	/// </summary>
	public class MapPopupsTests : MapTest
	{
		/// <summary>
		/// Object definitions with no root element, since MapTest splices them inside its own
		/// context element.
		/// </summary>
		private const string Popups = @"
  <object id='actorsUpdater' class='ActorsUpdater'/>
  <object id='taskManager' class='Calnorex.Commons.Tasks.TaskManager'/>
  <object id='inputFacade' class='InputFacade'/>
  <object id='cameraInput' class='EditorCameraInput'/>
  <object id='taskConfiguredManager' class='Calnorex.Commons.Tasks.TaskConfiguredManager'/>
  <object id='popupManager' class='Calnorex.Game.Popups.GamePopupManager'/>
  <object id='worldSwitcher' class='WorldSwitcher'/>
  <object id='worldFacade' class='Calnorex.Game.Facades.Worlds.WorldFacade'/>
";

		public MapPopupsTests() : base(Popups)
		{
			ParserContextHolder.Context = new ParserContext();
			Run(new TaskSettingsParser("Data/task-config").Execute());
			ParserContextHolder.Context = null;
			GameObject root = EngineHost.MakePlaceholder("UI Root", typeof(UIRoot), typeof(LayerManager));
			GameObject camera = new GameObject("Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			camera.tag = "NGUI2D";
			camera.transform.parent = root.transform;
			EngineHost.Frame();
		}

		/// <summary>
		/// The world selector lists the worlds: the map's, current, and the two to come.
		/// </summary>
		[Fact]
		public void TheWorldSelectorShowsTheMapsWorldAsCurrentAndTheOthersComingSoon()
		{
			PopupManager popups = context.GetObject<PopupManager>("popupManager");
			WorldSelectorPopup popup = popups.Create<WorldSelectorPopup>("worldSelectorPopup");
			popups.Show(popup);
			// One second of engine time passes before the manager's current popup and the rows are
			// checked.
			EngineHost.Run(1f);

			Assert.Same(popup, popups.Current);
			Transform items = popup.ItemsHolder.transform;
			// Rows are read in child order and named after the worlds. Only world1's current
			// marker and world2's coming-soon marker are checked.
			Assert.Equal(new[] { "world1", "world2", "world3" }, Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i).name));
			Assert.True(items.Find("world1/current").gameObject.activeSelf);
			Assert.True(items.Find("world2/comingSoon").gameObject.activeSelf);
		}
	}
}
