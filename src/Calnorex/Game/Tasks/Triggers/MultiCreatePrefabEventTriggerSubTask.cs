/*
 * Spawns a prefab on each of several actor views when a named animation event fires on that view.
 * Update stores the shared settings in fields and registers CreatePrefab on every view, passing
 * that view back to the callback. Anchors are resolved when the event fires, against the view that
 * fired it.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Utils.Unity;
using UnityEngine;


namespace Calnorex.Game.Tasks.Triggers
{
  public class MultiCreatePrefabEventTriggerSubTask : AbstractSubTask
  {
    private string prefabName;
    private Vector3 position;
    private string anchorView;
    private string anchorPosition;
    private Transform rootTransform;
    private float? destroyTime;

    public MultiCreatePrefabEventTriggerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

    public override IEnumerator Update()
    {
      this.prefabName = GetParameterValue<string>("prefabName");
      ActorViewController[] views = GetParameterValue<ActorViewController[]>("views");
      this.position = TryGetParameterValue("position", Vector3.zero);
      this.anchorView = TryGetParameterValue<string>("anchorView", null);
      this.anchorPosition = TryGetParameterValue<string>("anchorPosition", null);
      var root = TryGetParameterValue<object>("root", null);

      this.rootTransform = null;
      if (root != null)
      {
        if (root is Component)
        {
          rootTransform = ((Component)root).transform;
        }
        else if (root is GameObject)
        {
          rootTransform = ((GameObject)root).transform;
        }
      }

      this.destroyTime = null;
      if (HasParameterValue("destroyTime"))
      {
        this.destroyTime = GetParameterValue<float>("destroyTime");
      }

      var eventName = GetParameterValue<string>("eventName");
      var timeout = TryGetParameterValue("timeout", float.MaxValue);

      // Every view gets its own trigger, so with three views the prefab can be spawned three
      // times, once for each view's event.
      foreach (var view in views)
      {
        view.AddAnimationEventTrigger(new ActionAnimationEventTrigger(eventName, true, CreatePrefab, view, timeout));
      }

      yield return null;
    }

    public void CreatePrefab(ActorViewController viewController)
    {
      var spawn = Object.Instantiate(AssetsManager.Load<Transform>(prefabName));


      // With anchorView set, the shared rootTransform is reassigned from the firing view on every
      // call and replaces any root parameter; without it, all spawns use the root resolved in
      // Update.
      if (!string.IsNullOrEmpty(anchorView))
      {
        rootTransform = viewController.GetAnchor(this.anchorView);
      }

      if (rootTransform != null)
      {
        UnityUtils.AttachToParent(spawn, rootTransform);
      }
      
      // An anchorPosition likewise overwrites the shared position field on each call with the
      // position of the firing view's anchor.
      if (!string.IsNullOrEmpty(anchorPosition))
      {
        position = viewController.GetAnchor(this.anchorPosition).position;
      }

      spawn.transform.localPosition = position;

      if (destroyTime.HasValue)
      {
        Object.Destroy(spawn.gameObject, destroyTime.Value);
      }
    }
  }
}
