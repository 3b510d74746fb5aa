using UnityEngine;
using Calnorex.Commons.Unity;

/// <summary>
/// The animations an item's view plays as the player handles the item: upgraded, a unit coming
/// in, dragged, ready. This one plays none; subclasses drive the animator of the target (the
/// item's view unless Setup names another), made with the controller at the animation path when
/// the target has no animator.
/// </summary>
public class DefaultItemAnimator : Actor
{
    protected GameObject animationTarget;
    protected string animationPath;
    protected Animator animator;

    /// <summary>
    /// The animator's "state" value last set.
    /// </summary>
    protected int state;

    public override bool RequiresContext
    {
        get { return false; }
    }

    public virtual void Setup(GameObject animationTarget, string animationPath)
    {
        this.animationTarget = animationTarget;
        this.animationPath = animationPath;
        CreateAnimator();
    }

    /// <summary>
    /// Takes the target's animator, or gives it one playing the controller at the animation
    /// path.
    /// </summary>
    protected void CreateAnimator()
    {
        GameObject target = animationTarget != null ? animationTarget : gameObject;
        animator = target.GetComponentInChildren<Animator>(true);
        if (animator == null)
        {
            animator = target.AddComponent<Animator>();
            if (!string.IsNullOrEmpty(animationPath))
            {
                animator.runtimeAnimatorController = AssetsManager.Load2<RuntimeAnimatorController>(animationPath);
            }
        }
    }

    public virtual void Upgraded()
    {
    }

    public virtual void UnitEntry()
    {
    }

    public virtual void StartDrag()
    {
    }

    public virtual void EndDrag()
    {
    }

    public virtual void StartReady()
    {
    }

    public virtual void EndReady()
    {
    }

    /// <summary>
    /// Called each frame while the item is ready.
    /// </summary>
    protected virtual void OnReady()
    {
    }
}
