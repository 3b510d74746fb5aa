using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Actors.Triggers;
using Calnorex.Commons.Models.Views.Definitions;

/// <summary>
/// The view of an actor: the instance of its prefab, with the animator that plays its clips, the
/// events those clips send, and its anchors (named points where effects, icons and other views
/// go). The anchors are the ViewAnchor parts of the prefab, those made from anchor definitions
/// and those set by the code; a name that none of them has is looked for among the view's parts.
/// </summary>
public class ActorViewController : Actor
{
    /// <summary>
    /// The part that holds the meshes; the view itself when the prefab names none.
    /// </summary>
    public GameObject MeshContainer;

    /// <summary>
    /// The part that holds the shadow, if any.
    /// </summary>
    public GameObject ShadowContainer;

    /// <summary>
    /// The collider that takes the taps on the view; the first one under the view when the prefab
    /// names none.
    /// </summary>
    public Collider MainCollider;

    private Dictionary<string, Transform> anchors;

    /// <summary>
    /// The anchors made from definitions, removed again by ResetPrefabAnchors.
    /// </summary>
    private readonly List<GameObject> definedAnchors = new List<GameObject>();

    /// <summary>
    /// The events received since the last animation started, each until it is read.
    /// </summary>
    private readonly HashSet<string> animationEvents = new HashSet<string>();

    private readonly List<AbstractAnimationEventTrigger> triggers = new List<AbstractAnimationEventTrigger>();

    private Animator animator;
    private AnimationEventController eventController;
    private string currentAnimation;
    private float pausedSpeed = 1f;
    private bool paused;

    #region Properties

    public override bool RequiresContext
    {
        get { return false; }
    }

    /// <summary>
    /// The animator under the view, or null.
    /// </summary>
    public Animator Animator
    {
        get
        {
            if (animator == null)
            {
                SetAnimator(GetComponentInChildren<Animator>(true));
            }
            return animator;
        }
    }

    /// <summary>
    /// True while the last animation played is still playing.
    /// </summary>
    public bool Animating
    {
        get { return currentAnimation != null && IsPlaying(currentAnimation); }
    }

    /// <summary>
    /// The world position of the "center" anchor, or of the view when it has none.
    /// </summary>
    public Vector3 Center
    {
        get
        {
            Transform center = TryGetAnchor("center");
            return center != null ? center.position : transform.position;
        }
    }

    /// <summary>
    /// The size of the main collider's box in the world, one unit when it is not a box.
    /// </summary>
    public Vector3 Size
    {
        get
        {
            BoxCollider box = MainCollider as BoxCollider;
            return box != null ? Vector3.Scale(box.size, box.transform.lossyScale) : Vector3.one;
        }
    }

    #endregion

    #region Lifecycle

    protected override void OnAwake()
    {
        base.OnAwake();
        if (MeshContainer == null)
        {
            MeshContainer = gameObject;
        }
        if (MainCollider == null)
        {
            MainCollider = GetComponentInChildren<Collider>(true);
        }
    }

    protected override void Removing()
    {
        if (eventController != null)
        {
            eventController.OnAnimationEvent -= HandleAnimationEvent;
        }
        triggers.Clear();
        base.Removing();
    }

    #endregion

    #region Animations

    public void PlayAnimation(string animationName)
    {
        PlayAnimation(animationName, 0f, 1f, 0f);
    }

    public void PlayAnimation(string animationName, float blendingTime)
    {
        PlayAnimation(animationName, blendingTime, 1f, 0f);
    }

    public void PlayAnimation(string animationName, float blendingTime, float speed)
    {
        PlayAnimation(animationName, blendingTime, speed, 0f);
    }

    /// <summary>
    /// Plays the animator's state of that name from normalizedTime, blending into it over
    /// blendingTime, at that speed. The events of the animation before are forgotten.
    /// </summary>
    public void PlayAnimation(string animationName, float blendingTime, float speed, float normalizedTime)
    {
        if (Animator == null)
        {
            log.WarnFormat("{0} has no animator to play {1}", name, animationName);
            return;
        }
        animationEvents.Clear();
        currentAnimation = animationName;
        paused = false;
        Animator.speed = speed;
        if (blendingTime > 0f)
        {
            Animator.CrossFade(animationName, blendingTime);
        }
        else
        {
            Animator.Play(animationName, -1, normalizedTime);
        }
    }

    /// <summary>
    /// Plays the state of that name on one layer of the animator.
    /// </summary>
    public void PlayAnimationState(string stateName, int layer)
    {
        if (Animator == null)
        {
            log.WarnFormat("{0} has no animator to play {1}", name, stateName);
            return;
        }
        animationEvents.Clear();
        currentAnimation = stateName;
        Animator.Play(stateName, layer, 0f);
    }

    /// <summary>
    /// Holds the animation on its current frame until another one plays.
    /// </summary>
    public void StopAnimation()
    {
        if (Animator != null)
        {
            Animator.speed = 0f;
        }
    }

    public void PauseAnimating()
    {
        if (Animator != null && !paused)
        {
            paused = true;
            pausedSpeed = Animator.speed;
            Animator.speed = 0f;
        }
    }

    public void ResumeAnimating()
    {
        if (Animator != null && paused)
        {
            paused = false;
            Animator.speed = pausedSpeed;
        }
    }

    public bool IsPlaying(string animationName)
    {
        return Animator != null && Animator.GetCurrentAnimatorStateInfo(0).IsName(animationName);
    }

    /// <summary>
    /// Plays the controller at path + extension on the view's animator.
    /// </summary>
    public void SetAnimator(string path, string extension)
    {
        if (Animator != null)
        {
            Animator.runtimeAnimatorController = Calnorex.Commons.Unity.AssetsManager.Load2<RuntimeAnimatorController>(path + extension);
        }
    }

    /// <summary>
    /// Listens to the clip events of the animator given.
    /// </summary>
    protected void SetAnimator(Animator newAnimator)
    {
        if (eventController != null)
        {
            eventController.OnAnimationEvent -= HandleAnimationEvent;
            eventController = null;
        }
        animator = newAnimator;
        if (animator == null)
        {
            return;
        }
        eventController = animator.GetComponent<AnimationEventController>();
        if (eventController == null)
        {
            eventController = animator.gameObject.AddComponent<AnimationEventController>();
        }
        eventController.OnAnimationEvent += HandleAnimationEvent;
    }

    #endregion

    #region Animation events

    /// <summary>
    /// True once when the animation playing has sent the event of that name.
    /// </summary>
    public bool GetAnimationEvent(string eventName)
    {
        return animationEvents.Remove(eventName);
    }

    public void AddAnimationEventTrigger(AbstractAnimationEventTrigger trigger)
    {
        // Reading Animator hooks up the clip events when no animation has been played yet.
        if (Animator == null)
        {
            log.WarnFormat("{0} has no animator to send {1}", name, trigger.EventName);
        }
        triggers.Add(trigger);
    }

    /// <summary>
    /// Acts as if the animation had sent the event.
    /// </summary>
    public void ForceAnimationEvent(string eventName)
    {
        HandleAnimationEvent(eventName);
    }

    /// <summary>
    /// Keeps the event for GetAnimationEvent and runs the triggers waiting for it; a one-shot
    /// trigger, or one that no longer runs, is dropped.
    /// </summary>
    private void HandleAnimationEvent(string eventName)
    {
        animationEvents.Add(eventName);
        foreach (AbstractAnimationEventTrigger trigger in triggers.ToArray())
        {
            if (trigger.EventName == eventName && (!trigger.Trigger() || trigger.OneShot))
            {
                triggers.Remove(trigger);
            }
        }
    }

    #endregion

    #region Anchors

    private Dictionary<string, Transform> Anchors
    {
        get
        {
            if (anchors == null)
            {
                anchors = new Dictionary<string, Transform>();
                AddPrefabAnchors();
            }
            return anchors;
        }
    }

    /// <summary>
    /// The anchor of that name. A view with no such anchor gives its part of that name; a
    /// missing anchor is logged and gives null.
    /// </summary>
    public Transform GetAnchor(string anchorName)
    {
        Transform anchor = TryGetAnchor(anchorName);
        if (anchor == null)
        {
            anchor = transform.Find(anchorName);
            if (anchor == null)
            {
                log.ErrorFormat("{0} has no anchor {1}", name, anchorName);
                return null;
            }
            Anchors[anchorName] = anchor;
        }
        return anchor;
    }

    /// <summary>
    /// The anchor of that name, or null.
    /// </summary>
    public Transform TryGetAnchor(string anchorName)
    {
        Transform anchor;
        if (Anchors.TryGetValue(anchorName, out anchor) && anchor != null)
        {
            return anchor;
        }
        return FindPart(transform, anchorName);
    }

    public bool HasAnchor(string anchorName)
    {
        return TryGetAnchor(anchorName) != null;
    }

    public void SetAnchor(string anchorName, Transform anchor)
    {
        Anchors[anchorName] = anchor;
    }

    public void SetAnchorVisible(string anchorName, bool visible)
    {
        Transform anchor = GetAnchor(anchorName);
        if (anchor != null)
        {
            anchor.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Logs each of the anchors named that the view lacks.
    /// </summary>
    public void TestHasAnchors(params string[] anchorNames)
    {
        foreach (string anchorName in anchorNames)
        {
            if (GetAnchor(anchorName) == null)
            {
                log.ErrorFormat("{0} needs the anchor {1}", name, anchorName);
            }
        }
    }

    /// <summary>
    /// Makes an anchor for each definition, under the part named as its bone (the view when it
    /// names none), at its local position.
    /// </summary>
    public void SetAnchorsDef(List<ViewAnchorDefinition> definitions)
    {
        if (definitions == null)
        {
            return;
        }
        foreach (ViewAnchorDefinition definition in definitions)
        {
            Transform bone = string.IsNullOrEmpty(definition.Bone) ? transform : FindPart(transform, definition.Bone);
            if (bone == null)
            {
                bone = transform.Find(definition.Bone);
                if (bone == null)
                {
                    log.ErrorFormat("{0} has no bone {1} for the anchor {2}", name, definition.Bone, definition.AnchorName);
                    continue;
                }
            }
            var anchorObject = new GameObject(definition.AnchorName);
            anchorObject.transform.parent = bone;
            anchorObject.transform.localPosition = definition.LocalPosition ?? Vector3.zero;
            anchorObject.transform.localRotation = Quaternion.identity;
            anchorObject.transform.localScale = Vector3.one;
            ViewAnchor viewAnchor = anchorObject.AddComponent<ViewAnchor>();
            viewAnchor.Name = definition.AnchorName;
            definedAnchors.Add(anchorObject);
            Anchors[definition.AnchorName] = anchorObject.transform;
        }
    }

    /// <summary>
    /// Takes the view back to the anchors of its prefab: those made from definitions and those
    /// set by the code are dropped.
    /// </summary>
    public void ResetPrefabAnchors()
    {
        foreach (GameObject anchorObject in definedAnchors)
        {
            if (anchorObject != null)
            {
                anchorObject.transform.parent = null;
                Destroy(anchorObject);
            }
        }
        definedAnchors.Clear();
        anchors = null;
    }

    private void AddPrefabAnchors()
    {
        foreach (ViewAnchor viewAnchor in GetComponentsInChildren<ViewAnchor>(true))
        {
            if (!definedAnchors.Contains(viewAnchor.gameObject))
            {
                anchors[viewAnchor.NameOrDefault] = viewAnchor.transform;
            }
        }
    }

    /// <summary>
    /// The part of that name under parent, depth first, or null; nothing is made.
    /// </summary>
    private static Transform FindPart(Transform parent, string partName)
    {
        foreach (Transform child in parent)
        {
            if (child.name == partName)
            {
                return child;
            }
            Transform found = FindPart(child, partName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    #endregion

    #region Views

    public void SetShadowVisible(bool visible)
    {
        if (ShadowContainer != null)
        {
            ShadowContainer.SetActive(visible);
        }
    }

    /// <summary>
    /// The values of a task run on a view: the view and the transform given, in that order.
    /// </summary>
    public static Tuple<ActorViewController, Transform> AND(ActorViewController view, Transform parent)
    {
        return Tuple.Create(view, parent);
    }

    #endregion
}
