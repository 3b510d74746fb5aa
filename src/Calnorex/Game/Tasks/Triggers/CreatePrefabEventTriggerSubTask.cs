/*
 * Spawns a prefab when a named animation event fires on one actor view. Update reads the task
 * parameters into fields and registers CreatePrefab as the callback for that event. CreatePrefab
 * runs later and reads those fields, so a later Update call changes the settings that a
 * still-pending spawn will use.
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
  public class CreatePrefabEventTriggerSubTask : AbstractSubTask
  {
    private string prefabName;
    private Vector3 position;
    private Transform rootTransform;
    private ActorViewController viewController;
    private float? destroyTime;

    public CreatePrefabEventTriggerSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

    public override IEnumerator Update()
    {
      this.prefabName = GetParameterValue<string>("prefabName");
      this.position = TryGetParameterValue("position", Vector3.zero);
      this.viewController = GetParameterValue<ActorViewController>("actorViewController");
      object root = TryGetParameterValue<object>("root", null);
      var anchorView = TryGetParameterValue<string>("anchorView", null);
      string anchorPosition = TryGetParameterValue<string>("anchorPosition", null);

      this.rootTransform = null;
      // An anchorView name takes precedence over root. A root may be a Component or a GameObject;
      // any other type leaves the spawn without a parent.
      if (!string.IsNullOrEmpty(anchorView))
      {
        rootTransform = this.viewController.GetAnchor(anchorView);
      }
      else if (root != null)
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

      // An anchorPosition replaces both the zero default and any position parameter with that
      // anchor's position, read now rather than when the event fires.
      if (!string.IsNullOrEmpty(anchorPosition))
      {
        position = this.viewController.GetAnchor(anchorPosition).position;
      }

      this.destroyTime = null;
      if (HasParameterValue("destroyTime"))
      {
        this.destroyTime = GetParameterValue<float>("destroyTime");
      }

      var eventName = GetParameterValue<string>("eventName");
      // With no timeout parameter the trigger is given float.MaxValue.
      var timeout = TryGetParameterValue("timeout", float.MaxValue);
      
      this.viewController.AddAnimationEventTrigger(new ActionAnimationEventTrigger(eventName, true, CreatePrefab, timeout));

      yield return null;
    }

    public void CreatePrefab()
    {
      var spawn = Object.Instantiate(AssetsManager.Load<Transform>(prefabName));

      // The spawn is parented before its local position is set, so the position is taken relative
      // to rootTransform; with no parent it ends up as a world position.
      if (rootTransform != null)
      {
        UnityUtils.AttachToParent(spawn, rootTransform);
      }
      spawn.transform.localPosition = position;

      // When destroyTime is set, Unity removes the spawned object that many seconds later.
      if (destroyTime.HasValue)
      {
        Object.Destroy(spawn.gameObject, destroyTime.Value);
      }
    }
  }
}
