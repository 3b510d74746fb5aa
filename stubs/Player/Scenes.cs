// Stands in for the engine's player: the scenes the game loads by name, as the editor saved them. A scene is
// its objects and their components, named by class, no more; prefabs and placeholders do the rest.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Player {
	public static class Scenes {
		/// <summary>The scene the player starts with: the one ApplicationManager.ReloadApplication goes back to.</summary>
		public const string First = "Resources/Scenes/Downloading";

		/// <summary>
		/// Each scene's objects, one a line: "Path/Of/Object: Component Component #tag". An object under
		/// another is made under it, or taken when the components of the one above already made it.
		/// </summary>
		static readonly Dictionary<string, string[]> table = new Dictionary<string, string[]> {
			[First] = new[] {
				"Downloading: DownloadingController",
				"Downloading/uiCamera: Camera UICamera",
				"DefaultListener: DefaultListener",
				"CurveManager: CurveManager",
				"AssetsPool: AssetsPool",
			},
			["Resources/Scenes/MainLoading"] = new[] {
				"UI Root: UIRoot LayerManager",
				"UI Root/Camera: Camera UICamera #NGUI2D",
				"UI Root/Camera3D: Camera UICamera #NGUI3D",
				"UI Root/MainMenu: MainMenuController LocaleFiller",
				"UI Root/MainMenu/leftAnchor: TweenPosition",
				"UI Root/MainMenu/rightAnchor: TweenPosition",
				"UI Root/MainMenu/bottomAnchor: TweenPosition",
				"UI Root/MainMenu/loadingBar: TweenPosition",
				"UI Root/MainMenu/btnPlay: UISprite UILabel UIButton BoxCollider",
				"UI Root/MainMenu/Right/btnSound: UIToggle UIButton BoxCollider",
				"UI Root/MainMenu/Right/btnMusic: UIToggle UIButton BoxCollider",
				"UI Root/MainMenu/Right/btnLanguage: UIButton BoxCollider",
				"UI Root/MainMenu/Bottom/btnSocial: UIButton BoxCollider",
				"UI Root/MainMenu/Bottom/btnLogOut: UIButton BoxCollider",
				"UI Root/MainMenu/clearBundlesBtn: UIButton BoxCollider",
				"MainMenuPreLoading: MainMenuPreLoadingController",
				"MainLoading: MainLoadingController",
			},
			["Resources/Scenes/Fortress"] = new[] {
				"Town: TownWorld LoadTownScope",
				"Town/CameraController: SphereCameraController",
				"Town/CameraController/mainCamera: Camera #MainCamera",
				"Town/Waypoints: WaypointsManager",
				"Town/Waypoints/waypoint1: WaypointView",
				"Town/Waypoints/waypoint2: WaypointView",
				"ItemsRoot: ItemsRootController",
			},
			["Resources/Scenes/Combat"] = new[] {
				"Combat: CombatWorld",
				"CombatManager: CombatManager",
				"LoadCombatScope: LoadCombatScope",
				"ItemsRoot: ItemsRootController",
				"UnitsPlaceholders:",
				"UnitsPlaceholders/Dynamic:",
			},
			["Resources/Scenes/SeaCombat"] = new[] {
				"SeaCombat: SeaCombatWorld",
				"SeaCombat/cameraController: SeaCameraFollow Camera #MainCamera",
				"SeaCombatManager: SeaCombatManager",
				"LoadSeaCombatScope: LoadSeaCombatScope",
				"ItemsRoot: ItemsRootController",
				"Water: BoxCollider CollisionTrigger SeaWaterController",
			},
			["Resources/Scenes/Map"] = new[] {
				"Map: TerritoriesMapWorld",
				"Map/CameraController: CameraController",
				"Map/CameraController/mainCamera: Camera #MainCamera",
			},
			["CombatAnimationTest"] = new[] { "CombatAnimationTest: CombatAnimationTestController", "Camera: Camera #MainCamera", "ItemsRoot: ItemsRootController" },
			["BuildingsTest"] = new[] { "BuildingsTest: BuildingsTestController", "Camera: Camera #MainCamera", "ItemsRoot: ItemsRootController" },
			["UnitsAnimationTest"] = new[] { "UnitsAnimationTest: UnitsAnimationTestController", "Camera: Camera #MainCamera", "ItemsRoot: ItemsRootController" },
			["IntroTest"] = new[] { "IntroTest: IntroTestManager", "IntroTest/UnitsPlaceholder/Samurai: ActorViewController Animator", "Camera: Camera #MainCamera" },
		};

		/// <summary>What the editor wired between a scene's objects: the main menu's buttons call it; the combat
		/// animation tests list their fighters.</summary>
		static readonly Dictionary<string, Action> wiring = new Dictionary<string, Action> {
			["CombatAnimationTest"] = () => {
				Component test = GameObject.Find("CombatAnimationTest").GetComponent(TypeNamed("CombatAnimationTestController"));
				test.GetType().GetField("unitsNames").SetValue(test, new List<string> { "Samurai", "Archer" });
			},
			["UnitsAnimationTest"] = () => {
				Component test = GameObject.Find("UnitsAnimationTest").GetComponent(TypeNamed("UnitsAnimationTestController"));
				test.GetType().GetField("unitsNames").SetValue(test, new List<string> { "Samurai", "Archer" });
				test.GetType().GetField("animationsNames").SetValue(test, new List<string> { "Idle", "Attack" });
			},
			["Resources/Scenes/MainLoading"] = () => {
				GameObject play = GameObject.Find("UI Root/MainMenu/btnPlay");
				play.GetComponent<UILabel>().text = "Play";
				GameObject menu = play.transform.parent.gameObject;
				var buttons = new Dictionary<string, string> {
					["btnPlay"] = "OnPlayPressed", ["Right/btnSound"] = "OnSoundPressed", ["Right/btnMusic"] = "OnMusicPressed",
					["Right/btnLanguage"] = "OnLanguagePressed", ["Bottom/btnSocial"] = "OnSocialNetworkLogin",
					["Bottom/btnLogOut"] = "OnSocialNetworkLogout", ["clearBundlesBtn"] = "OnClearBundlesBtn",
				};
				foreach (var button in buttons) {
					EventDelegate.Add(menu.transform.Find(button.Key).GetComponent<UIButton>().onClick, () => menu.SendMessage(button.Value));
				}
				// The UI root stays through the worlds' scene loads.
				UnityEngine.Object.DontDestroyOnLoad(play.transform.root.gameObject);
			},
			// The spots the town's camera focuses on: one over each item of the starting town, named
			// by the item's id; the waypoints' links.
			["Resources/Scenes/Fortress"] = () => {
				var camera = GameObject.Find("Town/CameraController").GetComponent<SphereCameraController>();
				foreach (var item in Calnorex.Commons.Settings.SettingsModel.Instance.GetSettings<Calnorex.Commons.Settings.Items.InitialItemSettings>().GridItems) {
					camera.InterestPoints.Add(new Camera3DController.InterestPoint(camera.transform) {
						Name = item.Id.ToString(),
						Position = new Vector3(item.X + 1.5f, 12f, item.Y - 10f),
						Rotation = Quaternion.Euler(50f, 0f, 0f),
					});
				}
				// The townsfolk's walk: the two waypoints on the street before the houses, each leading to the other.
				WaypointView first = GameObject.Find("Town/Waypoints/waypoint1").GetComponent<WaypointView>();
				WaypointView second = GameObject.Find("Town/Waypoints/waypoint2").GetComponent<WaypointView>();
				first.Position = new Vector3(10f, 0f, 18f);
				second.Position = new Vector3(16f, 0f, 18f);
				first.Outers = new List<WaypointView> { second };
				second.Outers = new List<WaypointView> { first };
			},
			// The sea: a trigger below the ships' waterline, over the whole fight; the camera looks down on it. The
			// world's HUD is the one its Enable makes: the editor left the field empty.
			["Resources/Scenes/SeaCombat"] = () => {
				GameObject.Find("SeaCombat/cameraController").transform.rotation = Quaternion.Euler(60f, 0f, 0f);
				GameObject water = GameObject.Find("Water");
				water.GetComponent<CollisionTrigger>().collisionType = CollisionTargetType.Water;
				BoxCollider sea = water.GetComponent<BoxCollider>();
				sea.isTrigger = true;
				sea.center = new Vector3(0f, -6f, 0f);
				sea.size = new Vector3(1000f, 10f, 1000f);
				SeaCombatWorld world = GameObject.Find("SeaCombat").GetComponent<SeaCombatWorld>();
				UnityEngine.Object.Destroy(world.hudController.gameObject);
				world.hudController = null;
			},
			// The buildings whose levels the test scene shows (GamePrefabs/<name>_Lvl<level>).
			["BuildingsTest"] = () => {
				GameObject.Find("BuildingsTest").GetComponent<BuildingsTestController>().buildingNames = new List<string> { "Buildings/RiceField", "Buildings/Granary" };
			},
		};

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static IEnumerable<string> Names {
			get { return table.Keys; }
		}

		/// <summary>The scene builder: the scene of that name, or of that short name ("MainLoading").</summary>
		public static void Build(string name) {
			string key = table.ContainsKey(name) ? name : "Resources/Scenes/" + name;
			string[] objects;
			if (!table.TryGetValue(key, out objects)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded: the player has no such scene.");
				return;
			}
			// A reload starts again from the first scene: the UI root kept through the worlds' loads goes too.
			if (key == First) {
				foreach (UIRoot kept in UnityEngine.Object.FindObjectsOfType<UIRoot>()) {
					UnityEngine.Object.Destroy(kept.gameObject);
				}
			}
			foreach (string line in objects) {
				Make(line);
			}
			Action wire;
			if (wiring.TryGetValue(key, out wire)) {
				wire();
			}
		}

		static void Make(string line) {
			int colon = line.IndexOf(':');
			string path = line.Substring(0, colon);
			List<Type> components = new List<Type>();
			string tag = null;
			foreach (string word in line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
				if (word.StartsWith("#")) {
					tag = word.Substring(1);
				} else if (TypeNamed(word) != null) {
					components.Add(TypeNamed(word));
				} else {
					Debug.LogError("The scene names an unknown class: " + word);
				}
			}
			GameObject go;
			if (!path.Contains("/")) {
				go = EngineHost.MakePlaceholder(path, components.ToArray());
			} else {
				// Placeholders make the children they are asked for.
				go = GameObject.Find(path);
				List<Type> present = new List<Type>();
				foreach (Component component in go.GetComponents<Component>()) {
					present.Add(component.GetType());
				}
				foreach (Type type in components) {
					if (!present.Contains(type)) {
						go.AddComponent(type);
					}
				}
			}
			if (tag != null) {
				go.tag = tag;
			}
		}

		static Type TypeNamed(string name) {
			Type type;
			if (!types.TryGetValue(name, out type)) {
				Assembly[] assemblies = { typeof(Actor).Assembly, typeof(GameObject).Assembly, typeof(UIButton).Assembly };
				foreach (Assembly assembly in assemblies) {
					foreach (Type candidate in assembly.GetTypes()) {
						if (candidate.Name == name && typeof(Component).IsAssignableFrom(candidate)) {
							type = candidate;
						}
					}
				}
				types[name] = type;
			}
			return type;
		}
	}
}
