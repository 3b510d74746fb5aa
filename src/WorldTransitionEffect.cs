/*
 * Drives a screen-transition animation through a four-state machine (Closed, Showing, Shown,
 * Closing) that is stepped from Updating. Show stores a callback and sets the show trigger, and
 * Close sets the close trigger. Starting a show or close sets the animator's state integer to 1 or
 * 2 and starts TestAnimationEnd, which Showing and Closing poll through IsAnimating to know when
 * to move on. Registered transitions fire OnShown or OnClosed and the Before/After hooks, and the
 * default AfterClose destroys this object. Animation events are forwarded as sound notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.FSM;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Sounds;
using Calnorex.Commons.Tasks;

public class WorldTransitionEffect : UpdateableActor {
    /// <summary>
    /// These are the state ids CreateFSM registers; the four transitions form the cycle
    /// Closed→Showing→Shown→Closing→Closed.
    /// </summary>
    private const int TRANSITION_CLOSED = 0;
    private const int TRANSITION_CLOSING = 1;
    private const int TRANSITION_SHOWING = 2;
    private const int TRANSITION_SHOWN = 3;

    /// <summary>
    /// A close trigger is ignored until this many seconds of animationElapsedTime have passed since
    /// the last show started.
    /// </summary>
    private const float MIN_TRANSITION_TIME = 0.2f;

    protected string BlockScreenTask = "InvisibleScreenBlocker";

    protected TransitionShownDelegate transitionShownCallback;

    private HashSet<string> triggeredAnimationEvents = new HashSet<string>();

    protected InterpretSoundEvent interpretSoundEvent;

    protected TaskConfiguredManager taskConfiguredManager;

    private FiniteStateMachine fsm;

    /// <summary>
    /// Because this flag is never reset, the shown callback fires only once in the object's life,
    /// even though Shown() runs on every frame spent in Shown.
    /// </summary>
    bool firstShown = true;

    public delegate void TransitionShownDelegate();

    float animationElapsedTime;

    public Action OnClosed;

    public Action OnShown;

    /// <summary>
    /// Only TestAnimationEnd sets and clears this flag, and Showing and Closing read it.
    /// </summary>
    bool IsAnimating;

    /// <summary>
    /// The FSM is built in the constructor so it already exists when Updating first calls it.
    /// </summary>
    public WorldTransitionEffect() {
        CreateFSM();
    }

    public override bool RequiresContext {
        get {        	
            return false;
        }
    }
#region Unity Management

    protected GameObject blockerHolder;

    public Animator animator;

    protected AnimationEventController eventController;

    protected override void Init() {
        base.Init();

        interpretSoundEvent = Context.Instance.GetObject<InterpretSoundEvent>("interpretSoundEvent");
        taskConfiguredManager = Context.Instance.GetObject<TaskConfiguredManager>("taskConfiguredManager");

        ListenAnimationEvents();
    }

    private void CreateFSM() {
        fsm = new FiniteStateMachine();

        fsm.AddState(TRANSITION_CLOSED, "Closed").
        SetInStateMethod(StateClosed);

        fsm.AddState(TRANSITION_CLOSING, "Closing").
        SetInStateMethod(StateClosing);

        fsm.AddState(TRANSITION_SHOWING, "Showing").
        SetInStateMethod(StateShowing);

        fsm.AddState(TRANSITION_SHOWN, "Shown").
        SetInStateMethod(StateShown);

        fsm.AddTransition(TRANSITION_CLOSING, TRANSITION_CLOSED).
        AddTransitionMethod(TransitionClosingToClosed);

        fsm.AddTransition(TRANSITION_SHOWING, TRANSITION_SHOWN).
        AddTransitionMethod(TransitionShowingToShown);

        fsm.AddTransition(TRANSITION_CLOSED, TRANSITION_SHOWING).
        AddTransitionMethod(TransitionClosedToShowing);

        fsm.AddTransition(TRANSITION_SHOWN, TRANSITION_CLOSING).
        AddTransitionMethod(TransitionShownToClosing);

        fsm.SetInitialState(TRANSITION_CLOSED);
    }

    private void ListenAnimationEvents() {
        // A controller assigned earlier is reused; otherwise this object and its children are
        // searched.
        if (eventController == null) {
            eventController = GetComponentInChildren<AnimationEventController>();
        }

        if (eventController != null) {
            // Plain assignment replaces any handler that was already set rather than adding to it.
            eventController.OnAnimationEvent = HandleOnAnimationEvent;
        }
    }

    /// <summary>
    /// Only "in", "out" and "lock" are forwarded as sound events; any other name is ignored.
    /// </summary>
    private void HandleOnAnimationEvent(string eventName) {
        switch (eventName) {
        case "in":
            interpretSoundEvent.NotifyEvent("In", "transition");
            break;

        case "out":
            interpretSoundEvent.NotifyEvent("Out", "transition");
            break;

        case "lock":
            interpretSoundEvent.NotifyEvent("Lock", "transition");
            break;
        }
    }

    protected virtual void HandleOnBackgroundClick() {
    }

    protected override void Updating() {
        base.Updating();

        // The FSM runs before the timer is advanced, so state methods see the time accumulated up
        // to the previous frame.
        fsm.Update();

        animationElapsedTime += Time.deltaTime;
    }

    public void Show(TransitionShownDelegate transitionShownCallback) {
        this.transitionShownCallback = transitionShownCallback;

        // Only StateClosed reads this trigger; calling Show again replaces the stored callback.
        fsm.SetTrigger("show");
    }

    /// <summary>
    /// Keeps IsAnimating true until layer 0 has entered the named state and left it. Showing and Closing poll it.
    /// </summary>
    IEnumerator TestAnimationEnd(string animationName) {
        // IsAnimating is set before the first yield, so the Showing or Closing poll on the next
        // update already sees the animation as running.
        IsAnimating = true;

        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);

        // The coroutine starts before the caller sets the animator's state integer, so this first
        // check sees the animator before that change takes effect.
        if (!info.IsName(animationName)) {
            info = animator.GetCurrentAnimatorStateInfo(0);

            while (!info.IsName(animationName)) {
                yield return null;
                info = animator.GetCurrentAnimatorStateInfo(0);
            }
        }

        // This second phase waits for layer 0 to leave the named state. A state that never exits
        // keeps IsAnimating true and the FSM stays in Showing or Closing.
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName)) {
            yield return null;
        }

        IsAnimating = false;
    }

    protected virtual void BeforeShow() {
    }

    protected virtual void AfterShow() {
    }

    protected virtual void BeforeClose() {
    }

    /// <summary>
    /// By default this destroys the blocker holder immediately and this object at the end of the
    /// frame; an override that skips it keeps both alive.
    /// </summary>
    protected virtual void AfterClose() {
    	DestroyImmediate(blockerHolder);
        Destroy(gameObject);
    }

    /// <summary>
    /// When this returns false, StateShowing moves on to Shown; overrides can add their own
    /// conditions.
    /// </summary>
    protected virtual bool Showing() {
        return IsAnimating;
    }

    protected virtual bool Closing() {
        return IsAnimating;
    }

    protected virtual void Shown() {
    }

    public virtual void Close() {
        fsm.SetTrigger("close");
    }

    /// <summary>
    /// Plays the "closed" animator state directly without going through the FSM.
    /// </summary>
    public void ShowClosed() {
        animator.Play("closed");
    }

    void StateClosed() {
        if (fsm.GetTrigger("show")) {
            animationElapsedTime = 0;

            StartCoroutine(TestAnimationEnd("in"));

            animator.SetInteger("state", 1);

            fsm.ChangeToState(TRANSITION_SHOWING);
        }

        // This is not else-if, but when show has just fired the elapsed time is 0, so a close in
        // the same frame is not taken.
        if (animationElapsedTime > MIN_TRANSITION_TIME && fsm.GetTrigger("close")) {
            animationElapsedTime = 0;

            StartCoroutine(TestAnimationEnd("out"));

            animator.SetInteger("state", 2);

            fsm.ChangeToState(TRANSITION_CLOSING);
        }
    }

    protected virtual void StateClosing() {
        // Once the "out" animation ends, the Closing→Closed transition fires OnClosed and then
        // AfterClose.
        if (!Closing()) {
            fsm.ChangeToState(TRANSITION_CLOSED);
        }
    }

    protected virtual void StateShowing() {
        if (!Showing()) {
            fsm.ChangeToState(TRANSITION_SHOWN);
        }
    }

    void StateShown() {
        // The Shown hook runs on every FSM update while the machine stays in this state.
        Shown();

        if (firstShown) {
        	firstShown = false;

        	if (transitionShownCallback != null) {
                transitionShownCallback();
            }
        }
        
        // Unlike StateClosed, this branch does not reset the elapsed time, which still counts from
        // when the show started.
        if (animationElapsedTime > MIN_TRANSITION_TIME && fsm.GetTrigger("close")) {
            StartCoroutine(TestAnimationEnd("out"));

            animator.SetInteger("state", 2);

            fsm.ChangeToState(TRANSITION_CLOSING);
        }
    }

    protected virtual void TransitionClosedToShowing() {
        BeforeShow();
    }

    protected virtual void TransitionClosingToClosed() {
        // OnClosed runs before AfterClose, whose default destroys this object.
        if (OnClosed != null) {
            OnClosed();
        }

        AfterClose();
    }

    protected virtual void TransitionShowingToShown() {
        if (OnShown != null) {
            OnShown();
        }

        AfterShow();
    }

    protected virtual void TransitionShownToClosing() {
        BeforeClose();
    }

    public void TransitionTo(string worldId) {
    }

    protected override void Removing() {
        // Clearing the callback and stopping TestAnimationEnd ensures neither runs after the
        // object is removed.
        transitionShownCallback = null;
        
        StopAllCoroutines();

        base.Removing();
    }
#endregion
}
