/*
 * Gathers the interactive NGUI elements under a GameObject so a tutorial can switch them on and
 * off by name and find their screen positions. On Init, a recursive search wraps each GameObject's
 * first recognised component in an InteractiveObj keyed by the GameObject's name. The search stops
 * at nested filters, which search their own subtrees and may be linked as children. Ids are dotted
 * paths: the leading segments name child filters by interactionId, and the last names an object.
 * Disabling saves each object's Enabled state in lastValues and cascades to the children, while
 * restoring replays and discards those states.
 */
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.UI;
using Calnorex.Commons.Services.Tutorials;
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIInteractionFilter : Actor {
    private const char SEPARATOR = '.';

    /// <summary>
    /// Base wrapper for one interactive element. Subclasses map Enabled onto whatever switches that
    /// element's input and supply its world position, and screen positions are projected through
    /// the camera passed in.
    /// </summary>
    private abstract class InteractiveObj : IScreenTargetable {
        private Camera uiCamera;

        public InteractiveObj(Camera uiCamera) {
            this.uiCamera = uiCamera;
        }

        public abstract bool Enabled { get; set; }
        public abstract Vector3 Position { get; }

        /// <summary>
        /// The Vector3 from WorldToScreenPoint narrows to a Vector2 here, so depth is dropped.
        /// </summary>
        public Vector2 GetScreenPosition(Vector3 offset) {
            return uiCamera.WorldToScreenPoint(Position + offset);
        }
    }

    private class InteractiveButton : InteractiveObj {
        private UIButtonColor button;

        public InteractiveButton(UIButtonColor button, Camera uiCamera) : base(uiCamera) {
            this.button = button;
        }

        public override bool Enabled {
            get { return button.isEnabled; }
            set { button.isEnabled = value; }
        }

        public override Vector3 Position {
            // Falls back to the origin when the button is null or destroyed, since Unity's == null
            // treats both alike.
            get { return button != null ? button.transform.position : Vector3.zero; }
        }
    }

    /// <summary>
    /// Wraps several button components on one object as a single switch. The array must hold at
    /// least one element, since the first gives the starting state and the position.
    /// </summary>
    private class InteractiveButtonList : InteractiveObj {
        private UIButtonColor[] buttons;

        private bool enabled;

        public InteractiveButtonList(UIButtonColor[] buttons, Camera uiCamera) : base(uiCamera) {
            this.buttons = buttons;
            this.enabled = buttons [0].isEnabled;
        }

        public override bool Enabled {
            get { return enabled; }
            set { 
                // Writes reach the buttons only when the value differs from the cached flag;
                // setting the same value again touches nothing.
                if (value != enabled) {
                    enabled = value;
                    for (int i = 0; i < buttons.Length; i++) {
                        buttons [i].isEnabled = enabled;
                    }
                }
            }
        }

        public override Vector3 Position {
            get { return buttons [0].transform.position; }
        }
    }

    private class InteractiveMonoBehavior : InteractiveObj {
        private MonoBehaviour interactiveObj;

        public InteractiveMonoBehavior(MonoBehaviour interactiveObj, Camera uiCamera) : base(uiCamera) {
            this.interactiveObj = interactiveObj;
        }

        public override bool Enabled {
            get { return interactiveObj.enabled; }
            set { interactiveObj.enabled = value; }
        }

        public override Vector3 Position {
            get { return interactiveObj.transform.position; }
        }
    }

    private class InteractiveCollider : InteractiveObj {
        private Collider interactiveObj;

        public InteractiveCollider(Collider interactiveObj, Camera uiCamera) : base(uiCamera) {
            this.interactiveObj = interactiveObj;
        }

        public override bool Enabled {
            get { return interactiveObj.enabled; }
            set { interactiveObj.enabled = value; }
        }

        public override Vector3 Position {
            get { return interactiveObj.transform.position; }
        }
    }

    /// <summary>
    /// Switches the scroll bar by enabling or disabling the colliders on its foreground and
    /// background widgets. Either collider may be missing, and a missing one is skipped.
    /// </summary>
    private class InteractiveUIScrollBar : InteractiveObj {
        private UIScrollBar interactiveObj;
        private Collider colliderFore;
        private Collider colliderBack;

        /// <summary>
        /// Starts from the colliders' state. After that it tracks the last value set here.
        /// </summary>
        private bool enabled;

        public InteractiveUIScrollBar(UIScrollBar interactiveObj, Camera uiCamera) : base(uiCamera) {
            this.interactiveObj = interactiveObj;
            this.colliderFore = interactiveObj.foregroundWidget == null ? null : interactiveObj.foregroundWidget.gameObject.GetComponent<Collider> ();
            this.colliderBack = interactiveObj.backgroundWidget == null ? null : interactiveObj.backgroundWidget.gameObject.GetComponent<Collider> ();
            // Starts enabled if at least one existing collider is enabled.
            this.enabled = (colliderFore != null && colliderFore.enabled) || (colliderBack != null && colliderBack.enabled);
        }

        public override bool Enabled {
            get { return enabled; }
            set { 
                enabled = value;
                if (colliderFore != null) {
                    colliderFore.enabled = value;
                }
                if (colliderBack != null) {
                    colliderBack.enabled = value;
                }
            }
        }

        public override Vector3 Position {
            get { return interactiveObj.transform.position; }
        }
    }

    private class InteractiveCardLayout : InteractiveObj {
        private CardLayout interactiveObj;

        public InteractiveCardLayout(CardLayout interactiveObj, Camera uiCamera) : base(uiCamera) {
            this.interactiveObj = interactiveObj;
        }

        public override bool Enabled {
            get { return interactiveObj.inputEnabled; }
            set { interactiveObj.inputEnabled = value; }
        }

        public override Vector3 Position {
            get { return interactiveObj.transform.position; }
        }
    }

    /// <summary>
    /// How a filter links itself on Init. None leaves it to be collected as a child by an enclosing
    /// filter's search, TutorialController registers it with the controller under interactionId,
    /// and Parent attaches it to the nearest ancestor filter.
    /// </summary>
    public enum RegisterMode {
        None,
        TutorialController,
        Parent
    }

    /// <summary>
    /// Key in the tutorial controller, and the path segment a parent's GetFilter matches.
    /// </summary>
    public string interactionId;

    public RegisterMode registerMode;

    /// <summary>
    /// Keyed by GameObject name, so names must be unique within one filter's scope. Drag views add
    /// a second entry with "-drag" appended.
    /// </summary>
    private Dictionary<string, InteractiveObj> interactiveObjs = new Dictionary<string, InteractiveObj>();

    protected BasicEventManager EventManager { get; set; }

    protected TutorialUIInteractionController InteractionController { get; set; }

    /// <summary>
    /// Child filters that dotted paths descend into and that disable, restore and Clear cascade to.
    /// </summary>
    private List<UIInteractionFilter> interactionFilters = new List<UIInteractionFilter> ();

    /// <summary>
    /// Enabled state of each object, captured when disabling, replayed by RestoreAllInteraction and
    /// then cleared.
    /// </summary>
    private Dictionary<string, bool> lastValues = new Dictionary<string, bool> ();

    private bool isDisabled;

    /// <summary>
    /// The tap report made for each object, so a search repeated over it adds no second one.
    /// </summary>
    private Dictionary<GameObject, EventDelegate.Callback> tapCallbacks = new Dictionary<GameObject, EventDelegate.Callback> ();

    public string InteractionIdOrig { get; private set; }


    /// <summary>
    /// A key that is already saved means a second disable without a restore. In that case it logs
    /// an error and leaves the object as it is, so the first saved state is kept and restore
    /// returns to it.
    /// </summary>
    public void DisableAllInteraction() {
        foreach(KeyValuePair<string, InteractiveObj> pair in interactiveObjs) {
            if(lastValues.ContainsKey(pair.Key)) {
                Debug.LogError("Duplicated Interactive Object: " + interactionId+  "."+pair.Key);
            } else {
                lastValues.Add(pair.Key, pair.Value.Enabled);
                pair.Value.Enabled = false;
            }
        }
        foreach(UIInteractionFilter filter in interactionFilters) {
            filter.DisableAllInteraction();
        }
        isDisabled = true;
    }

    /// <summary>
    /// Children are restored first. Saved keys whose objects were dropped by a new search log a
    /// warning instead of throwing.
    /// </summary>
    public void RestoreAllInteraction() {
        foreach(UIInteractionFilter filter in interactionFilters) {
            filter.RestoreAllInteraction();
        }

        if( interactiveObjs!=null) {
            foreach(KeyValuePair<string, bool> pair in lastValues)
            {
                if(interactiveObjs.ContainsKey(pair.Key)) {
                    interactiveObjs[pair.Key].Enabled = pair.Value;
                } else {
                    log.WarnFormat("key {0} not found on interactiveObjs dict.", pair.Key);
                }
            }
        }

        lastValues.Clear();
        isDisabled = false;
    }

    /// <summary>
    /// For "panel.ok", the child filter with interactionId "panel" gets SetEnabled("ok"). A bare id
    /// sets that object directly, and an unknown one throws ArgumentException.
    /// </summary>
    public void SetEnabled(String id, bool enabled) {
        string[] sep = id.Split(SEPARATOR);
        if(sep.Length > 1) {
            GetFilter(sep[0]).SetEnabled(id.Substring(id.IndexOf(SEPARATOR) + 1), enabled);
        } else if(interactiveObjs.ContainsKey(id)) {
            interactiveObjs[id].Enabled = enabled;
        } else {
            throw new System.ArgumentException("An element with the key [" + id + "] already exists in the dictionary.");
        }
    }

    /// <summary>
    /// Linear scan of the direct children by interactionId; the first match wins, and no match
    /// throws ArgumentException.
    /// </summary>
    private UIInteractionFilter GetFilter(String id){
        for(int i = 0; i < interactionFilters.Count; i++){
            if(interactionFilters[i].interactionId == id){
                return interactionFilters[i];
            }
        }
        throw new System.ArgumentException("Don't exist a UIInteractionFilter with name \"" + id + "\"!");
    }

    protected override void RegisterPublicVars() {
        base.RegisterPublicVars();

        this.InteractionIdOrig = this.interactionId;
    }

    protected override void Init() {
        // Captured first because the search below restores and clears isDisabled when it is set.
        // The flag is reapplied at the end, so a filter disabled before Init stays disabled.
        bool disabledLocal = isDisabled;
        base.Init();
        SearchInteractives(false);
        switch(registerMode)
        {
            case RegisterMode.TutorialController:
            InteractionController.AddFilter (interactionId, this);
            break;
            case RegisterMode.Parent:
            // Passing true makes the filter copy a parent that is already disabled.
            RegistInParent(true);
            break;
            default:
            break;
        }
        if(disabledLocal) {
            DisableAllInteraction();
        }
    }

    /// <summary>
    /// Walks up from the direct parent to the first ancestor with a UIInteractionFilter and appends
    /// this filter to that ancestor's children. With no such ancestor, the filter stays unlinked.
    /// </summary>
    private void RegistInParent(bool checkDisable = true) {
        Transform parent = this.gameObject.transform;

        UIInteractionFilter parentInteractionFilter = null;
        while(parentInteractionFilter == null) {
            parent = parent.parent;
            if(parent == null) {
                return;
            }
            parentInteractionFilter = parent.GetComponent<UIInteractionFilter>();
        }
        parentInteractionFilter.interactionFilters.Add(this);
        if(checkDisable && parentInteractionFilter.isDisabled) {
            DisableAllInteraction();
        }
    }

    protected override void Removing() {
        base.Removing();
        RemoveFromController();
    }

    /// <summary>
    /// The controller's RemoveFilter ignores a name it does not hold, and restores the filter's
    /// saved states when it does hold it.
    /// </summary>
    public void RemoveFromController() {
        InteractionController.RemoveFilter(interactionId);
    }

    public IScreenTargetable GetTargetable(String id) {
        string[] sep = id.Split(SEPARATOR);
        if(sep.Length > 1) {
            return GetFilter(sep[0]).GetTargetable(id.Substring(id.IndexOf(SEPARATOR) + 1));
        }
        if(!interactiveObjs.ContainsKey(id)) {
            throw new System.ArgumentException("Don't exist a element with the key [" + id + "]!");
        }
        return interactiveObjs[id];
    }

    /// <summary>
    /// Public entry that rescans with a full search, so Parent-mode children found below are linked
    /// as well.
    /// </summary>
    public void SearchInteractives() {
        SearchInteractives(true);
    }

    protected void SearchInteractives(bool fullSearch) {
        // Saved states are restored before Clear drops them; otherwise objects disabled now would
        // stay disabled with no record of their old state.
        if(isDisabled) {
            RestoreAllInteraction();
        }
        Clear();
        SearchInteractives(gameObject, true, fullSearch);
    }

    /// <summary>
    /// Clears the child filters recursively before dropping the list; the rescan adds them again.
    /// </summary>
    private void Clear() {
        lastValues.Clear();
        interactiveObjs.Clear();
        foreach(UIInteractionFilter filter in interactionFilters) {
            filter.Clear();
        }
        interactionFilters.Clear();
    }

    private void SearchInteractives(GameObject container, bool isRoot, bool fullSearch) {
        UIInteractionFilter filter;
        // The root's own components are scanned. Any other object carrying a filter is handed to
        // that filter, which rescans its own subtree, and this branch stops there, so each object
        // belongs to its nearest filter.
        if(!isRoot) {
            filter = container.GetComponent<UIInteractionFilter>();
            if(filter != null) {
                filter.SearchInteractives();
                switch(filter.registerMode) {
                    case RegisterMode.None:
                    interactionFilters.Add(filter);
                    break;
                    // Only a full search links a Parent-mode child here, and it does not copy the
                    // parent's disabled state. During the Init search, the child links itself from
                    // its own Init. TutorialController-mode children are not linked.
                    case RegisterMode.Parent:
                    if(fullSearch) {
                        filter.RegistInParent(false);
                    }
                    break;
                    default:
                    break;
                }
                return;
            }
        }
        TrySaveObject(container);
        // Starts at -1 and pre-increments, so it visits children 0 to childCount-1.
        for(int idx = -1; ++idx < container.transform.childCount;) {
            SearchInteractives(container.transform.GetChild(idx).gameObject, false, fullSearch);
        }
    }

    private void TrySaveObject(GameObject obj) {
        InteractiveObj interactiveObj = TryCreateInteractiveObj(obj);
        if(interactiveObj != null) {
            // A second object with the same name in this filter's scope throws ArgumentException.
            // A UIDragScrollView on the object adds a "-drag" entry, so "Slot" yields both "Slot"
            // and "Slot-drag".
            if(!interactiveObjs.ContainsKey(obj.name)) {
                interactiveObjs.Add(obj.name, interactiveObj);
                UIDragScrollView drag = obj.GetComponent<UIDragScrollView>();
                if(drag != null) {
                    InteractiveObj dragInteractiveObj = new InteractiveMonoBehavior(drag, CameraControllerProxy.Instance.GetNGUI3DCamera());
                    interactiveObjs.Add(obj.name + "-drag", dragInteractiveObj);
                }
            } else {
                throw new System.ArgumentException("Already exist a interactive object with the name: " + obj.name);
            }
        }
    }

    /// <summary>
    /// Checks component types in a fixed order and wraps only the first match: UIButton,
    /// UIButtonColor, UIButtonScale, UIToggle, UIInput, UIEventTrigger (through the object's
    /// Collider), UIScrollBar, then CardLayout. Only UIButton and UIToggle get tap reporting, and a
    /// UIButton reports through the first component's onClick.
    /// </summary>
    private InteractiveObj TryCreateInteractiveObj(GameObject obj) { 
        
        // Filtered gameObjects
        if (obj.GetComponent<UIInteractionFilterIgnore>() != null) {
            return null;
        }

        UIButton[] btn = obj.GetComponents<UIButton>();
        if(btn != null && btn.Length > 0) {
            EventDelegate.Add (btn [0].onClick, HandleButtonTap (obj));
            if(btn.Length > 1) {
                return new InteractiveButtonList(btn, CameraControllerProxy.Instance.GetNGUI3DCamera());
            }
            return new InteractiveButton(btn[0], CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        UIButtonColor[] btnC = obj.GetComponents<UIButtonColor>();
        if(btnC != null && btnC.Length > 0) {
            if(btnC.Length > 1)
            {
                return new InteractiveButtonList(btnC, CameraControllerProxy.Instance.GetNGUI3DCamera());
            }
            return new InteractiveButton(btnC[0], CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        UIButtonScale btnS = obj.GetComponent<UIButtonScale>();
        if(btnS != null) {
            return new InteractiveMonoBehavior(btnS, CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        UIToggle toggle = obj.GetComponent<UIToggle>();
        if(toggle != null) {
            EventDelegate.Add (toggle.onChange, HandleButtonTap (obj));
            return new InteractiveMonoBehavior(toggle, CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        UIInput input = obj.GetComponent<UIInput>();
        if(input != null) {
            return new InteractiveMonoBehavior(input, CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        UIEventTrigger evtT = obj.GetComponent<UIEventTrigger>();
        if(evtT != null) {
            return new InteractiveCollider(obj.GetComponent<Collider>(), CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        UIScrollBar bar = obj.GetComponent<UIScrollBar>();
        if(bar != null) {
            return new InteractiveUIScrollBar(bar, CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        CardLayout cardLayout = obj.GetComponent<CardLayout>();
        if(cardLayout != null) {
            return new InteractiveCardLayout(cardLayout, CameraControllerProxy.Instance.GetNGUI3DCamera());
        }
        return null;
    }

    /// <summary>
    /// Builds one callback per object that dispatches TapButtonEventArgs carrying the object's
    /// name, with the object as sender. EventManager is read when the tap fires, not when the
    /// callback is built.
    /// </summary>
    private EventDelegate.Callback HandleButtonTap(GameObject obj) {
        EventDelegate.Callback callback;
        if(!tapCallbacks.TryGetValue(obj, out callback)) {
            callback = delegate {
                EventManager.Dispatch(obj, new TapButtonEventArgs(obj.name));
            };
            tapCallbacks.Add(obj, callback);
        }
        return callback;
    }
}
