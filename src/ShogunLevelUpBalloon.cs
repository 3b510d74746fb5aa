/*
 * Shows a balloon widget anchored to a transform in the tooltips layer and removes it after
 * DestroySecs seconds. Create loads the prefab, parents it under the layer manager's tooltips
 * panel, and sets the anchor and the offset from it. Init runs the base setup and then schedules
 * the destruction.
 */
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Game.Daos.Users;
using Calnorex.Game.Events;
using Calnorex.Game.Injection;
using Calnorex.Game.Models.Maps.Definitions;
using Calnorex.Game.Models.Units.Definitions;
using Calnorex.Game.Models.Users;
using Calnorex.Game.Settings.Maps;
using Calnorex.Game.Settings.Units;

public class ShogunLevelUpBalloon : AnchoredWidget {
   public int DestroySecs;

   /// <summary>
   /// An offset of 2.5 units up the y axis, for callers to pass to Create.
   /// </summary>
   public readonly static Vector3 DEFAULT_OFFSET = new Vector3(0, 2.5f, 0);

   public static ShogunLevelUpBalloon Create(Transform anchor, Vector3 offset) {
      GameObject prefab = UnityUtils.LoadPrefab("GamePrefabs/UI/Combat/ShogunLevelUpBalloon");
      LayerManager layerManager = CameraControllerProxy.Instance.GetLayerManager();
      UnityUtils.AttachToParent(prefab.transform, layerManager.tooltipsPanel.transform);
      ShogunLevelUpBalloon info = prefab.GetComponent<ShogunLevelUpBalloon>();
      info.Anchor = anchor;
      info.LocalPosition = offset;

      return info;
   }

   protected override void Init() {
      base.Init();
      // Destroy with a delay removes the whole game object once DestroySecs seconds have passed;
      // with 0 it is removed at the end of the current frame.
      Destroy(gameObject, DestroySecs);
   }
}
