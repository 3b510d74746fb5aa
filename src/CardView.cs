/*
 * Drives a card built from NGUI widgets, with a front, a back and an optional info face. Input
 * callbacks record drag and click state, and callers read that state through TestClick and
 * ResetInput. SetFocus switches every child button on or off, and turns the card face-up when
 * focus is lost. A flip either swaps faces at once or runs a two-stage rotation coroutine that
 * changes the active face at the edge-on point. A snapshot of every widget colour, taken in Init
 * and Show when EnableAlphaFade is on, is the base that FadeColor blends from and RestoreTintColor
 * returns to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Utils.View;
using Calnorex.Commons.Unity;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Logging;
using Calnorex.Commons.Locale;

public class CardView : UpdateableActor
{
    /// <summary>
    /// Resource path of the prefab that FillCostsGrid instantiates once per cost.
    /// </summary>
    private const string COST_ITEM_PREFAB = "Popups/CostItem";

    public ICard Card { get; set; }

    /// <summary>
    /// Faces may be set in the inspector; Init looks up any left null by child name.
    /// </summary>
    public GameObject FrontFace;
    public GameObject BackFace;
    public GameObject InfoFace;

    protected int maxCache = 10;
    public int MaxCache
    {
        get { return maxCache; }
    }

    public string CardPrefab { get; set; }
    /// <summary>
    /// Apply calls this with the current Card; nothing happens when no handler is attached.
    /// </summary>
    public System.Action<ICard> OnApply;
    public System.Action<ICard> OnClose;
    protected I18n i18n;

    /// <summary>
    /// Snapshot of each widget's colour, keyed by widget; it stays null until BackupTintColor first
    /// runs.
    /// </summary>
    private Dictionary<UIWidget, Color> cachedColors;
    /// <summary>
    /// Snapshot of each label's effect colour, filled alongside cachedColors.
    /// </summary>
    private Dictionary<UIWidget, Color> cachedBorders;
    public bool EnableAlphaFade = true;

    /// <summary>
    /// Null means focus was never set, so the first SetFocus call always applies; the end of a flip
    /// treats null like true and enables buttons.
    /// </summary>
    protected bool? focusState = null;

    #region Public unity callbacks
    public bool Dragging { get; private set; }
    public bool Clicked { get; private set; }
    /// <summary>
    /// Holds only the latest drag delta, which each OnDrag overwrites rather than adds to;
    /// ResetInput sets it to zero.
    /// </summary>
    public Vector2 DeltaDrag { get; set; }

    private void OnDragStart()
    {
        Dragging = true;
    }

    private void OnDrag(Vector2 delta)
    {
        DeltaDrag = delta;
    }
        
    /// <summary>
    /// Leaving the widget during a drag ends dragging, just as releasing it does.
    /// </summary>
    private void OnDragOut()
    {
        Dragging = false;
    }

    private void OnDragEnd()
    {
        Dragging = false;
    }

    private void OnClick()
    {
        Clicked = true;
    }

    /// <summary>
    /// Read-and-clear, so each click is reported once: after one click, two calls return true and
    /// then false.
    /// </summary>
    public bool TestClick()
    {
        bool clicked = Clicked;
        Clicked = false;
        return clicked;
    }

    public void ResetInput()
    {
        Clicked = false;
        Dragging = false;
        DeltaDrag = Vector2.zero;
    }

    public virtual void SetFocus(bool active)
    {
        // The nullable comparison runs the body on the first call and afterwards only when the
        // value changes, so repeated calls with the same value leave the buttons untouched.
        if (focusState == null || focusState != active)
        {
            focusState = active;
            // Losing focus turns a card that shows its back or info face to the front, with the
            // animated flip.
            if (!active)
            {
                TryFlipToFront();
            }
            
            // apply to all buttons
            foreach (UIButton uiButton in gameObject.GetComponentsInChildren<UIButton>())
            {
                // Each button and, where present, its collider follow the focus value.
                uiButton.enabled = active;
                if (uiButton.GetComponent<Collider>() != null)
                {
                    uiButton.GetComponent<Collider>().enabled = active;
                }
            }
        }
    }

    public void TryFlipToFront()
    {
        // Only the back and info faces count; a card with no current face yet (null) is not
        // flipped.
        if (currentFace == BackFace || currentFace == InfoFace)
        {
            FlipToFront();
        }
    }

    #endregion

    #region Flipping
    GameObject currentFace;
    bool flipping;

    public void FlipToFace(GameObject face, bool fade, bool forward = true)
    {
        // The panel is the parent's UIPanel, so the card needs a parent that carries one.
        uiPanel.enabled = true;
        if (fade)
        {
            // A flip still running is cut off before a new one starts; StopAllCoroutines halts
            // every coroutine on this component, and the new flip begins again from zero rotation.
            if (flipping)
            {
                flipping = false;
                StopAllCoroutines();
            }
            StartCoroutine(FlipCardCoroutine(face, forward));
        }
        else
        {
            // Without fade the switch is instant and does nothing if the face is already current;
            // it deactivates only the previous face.
            if (currentFace != face)
            {
                if (currentFace != null)
                {
                    currentFace.SetActive(false);
                }
                face.SetActive(true);
                currentFace = face;
            }
        }
    }

    /// <summary>
    /// Runs two stages of 0.2 s each: it turns the card edge-on (plus or minus 90 degrees on Y),
    /// swaps the active face, turns on to plus or minus 180, then snaps back to identity rotation.
    /// Forward turns positive, backward turns negative.
    /// </summary>
    IEnumerator FlipCardCoroutine(GameObject face, bool forward)
    {
        flipping = true;

        // Starting scales come from each face's parent, with x forced to 1 below.
        Vector3 frontScale = FrontFace.transform.parent.localScale;

        // Lazy Initiation
        if (BackFace == null)
        {
            Init();
        }

        Vector3 backScale = BackFace.transform.parent.localScale;

        if (forward)
        {
            frontScale.x = 1;
            backScale.x = 1;
        }
        else
        {
            frontScale.x = 1;
            backScale.x = 1;
        }

        FrontFace.transform.localScale = frontScale;
        BackFace.transform.localScale = backScale;
        if (InfoFace != null)
        {
            InfoFace.transform.localScale = backScale;
        }

        // Time advances after each yield, so the first frame draws t = 0 and the loop ends on the
        // first frame at or past 0.2 s.
        float flippingTime = 0f;
        while (flippingTime < 0.2f)
        {
            float t = flippingTime / 0.2f;
            if (forward)
            {
                transform.localRotation = Quaternion.Euler(0f, Mathf.Lerp(0f, 90f, t), 0f);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(0f, Mathf.Lerp(0f, -90f, t), 0f);
            }
            yield return null;
            flippingTime += Time.deltaTime;
        }

        if (forward)
        {
            transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        }

        // At edge-on the card shows no face, so the active face is switched here and only the
        // requested face stays on.
        BackFace.SetActive(face == BackFace);
        FrontFace.SetActive(face == FrontFace);
        if (InfoFace != null)
        {
            InfoFace.SetActive(face == InfoFace);
        }

        currentFace = face;

        // Past 90 degrees the card is seen from behind, which mirrors it horizontally; a scale x
        // of -1 cancels this for the back and info faces when turning forward, and for the front
        // face when turning backward.
        if (forward)
        {
            frontScale.x = 1;
            backScale.x = -1;
        }
        else
        {
            frontScale.x = -1;
            backScale.x = 1;
        }

        FrontFace.transform.localScale = frontScale;
        BackFace.transform.localScale = backScale;
        if (InfoFace != null)
        {
            InfoFace.transform.localScale = backScale;
        }

        // Any overshoot carries into the second stage: if the first loop ended at 0.23 s, the
        // second starts at 0.03 s.
        flippingTime -= 0.2f;
        while (flippingTime < 0.2f)
        {
            float t = flippingTime / 0.2f;
            if (forward)
            {
                transform.localRotation = Quaternion.Euler(0f, Mathf.Lerp(90f, 180f, t), 0f);
            }
            else
            {
                transform.localRotation = Quaternion.Euler(0f, Mathf.Lerp(-90f, -180f, t), 0f);
            }
            yield return null;
            flippingTime += Time.deltaTime;
        }

        // Identity rotation with every x scale back at 1 gives the same picture as 180 degrees
        // with the mirror, so the card ends unrotated.
        transform.localRotation = Quaternion.identity;

        if (forward)
        {
            frontScale.x = 1;
            backScale.x = 1;
        }
        else
        {
            frontScale.x = 1;
            backScale.x = 1;
        }

        FrontFace.transform.localScale = frontScale;
        BackFace.transform.localScale = backScale;
        if (InfoFace != null)
        {
            InfoFace.transform.localScale = backScale;
        }

        flipping = false;

        // apply to all buttons
        foreach (UIButton button in gameObject.GetComponentsInChildren<UIButton>())
        {
            // Buttons are re-enabled unless focus is explicitly false, so a card never given focus
            // (null) ends with active buttons.
            button.enabled = focusState != false;
            if (button.GetComponent<Collider>() != null)
            {
                button.GetComponent<Collider>().enabled = focusState != false;
            }
        }

        // Makes NGUI rebuild every widget after the transform changes.
        MarkAsChanged();
    }

    public virtual void FlipToBack()
    {
        FlipToFace(BackFace, true);
    }

    public virtual void FlipToFront()
    {
        // The front is reached by turning the other way, opposite to the forward turn used for the
        // back and info faces.
        FlipToFace(FrontFace, true, false);
    }

    public virtual void FlipToInfo()
    {
        FlipToFace(InfoFace, true);
    }
    #endregion

    #region Background Alpha Backup
    private void BackupTintColor()
    {
        // Restoring first writes the previous snapshot back, so the new snapshot records the
        // original colours rather than a faded state.
        RestoreTintColor();
        cachedColors = new Dictionary<UIWidget, Color>();
        cachedBorders = new Dictionary<UIWidget, Color>();
        // The true argument includes inactive children, so hidden faces are captured too.
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
        {
            cachedColors[widget] = widget.color;
            UILabel theLabel = widget as UILabel;
            if (theLabel != null)
            {
                cachedBorders[theLabel] = theLabel.effectColor;
            }
        }
    }

    public void RestoreTintColor()
    {
        // Without a snapshot nothing is restored; widgets added after the snapshot keep their
        // current colours.
        if (cachedColors != null)
        {
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
            {
                if (cachedColors.ContainsKey(widget))
                {
                    widget.color = cachedColors[widget];
                }
                UILabel theLabel = widget as UILabel;
                if (theLabel != null)
                {
                    theLabel.effectColor = (!cachedBorders.ContainsKey(theLabel))? theLabel.effectColor : cachedBorders[theLabel];
                }
            }
        }
    }

    /// <summary>
    /// Sets every widget colour and label effect colour to one value without touching the snapshot,
    /// so RestoreTintColor can undo it.
    /// </summary>
    public void SetTintColor(Color color)
    {
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
        {
            widget.color = color;
            UILabel theLabel = widget as UILabel;
            if (theLabel != null)
            {
                theLabel.effectColor = color;
            }
        }
    }

    /// <summary>
    /// Blends each snapshotted widget from its saved colour towards color by t: 0 gives the saved
    /// colour, 1 gives color and 0.5 the midpoint. It needs a snapshot from Init or Show, and it
    /// skips widgets that are not in the snapshot.
    /// </summary>
    public void FadeColor(Color color, float t)
    {
        if (EnableAlphaFade)
        {
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
            {
                if (cachedColors.ContainsKey(widget))
                {
                    widget.color = Color.Lerp((cachedColors.ContainsKey(widget)) ? cachedColors[widget] : Color.white, color, t);
                    UILabel theLabel = widget as UILabel;
                    if (theLabel != null)
                    {
                        theLabel.effectColor = Color.Lerp((!cachedBorders.ContainsKey(theLabel)) ? Color.white : cachedBorders[theLabel], color, t);
                    }
                }
            }
        }
    }        
    #endregion

    #region Asset Lifecycle

    public virtual void Hide()
    {
        Visible = false;
    }

    public virtual void Show()
    {
        // The early return when already visible stops the snapshot being retaken, which would
        // record faded colours if a fade was under way.
        if (Visible) return;

        if (EnableAlphaFade)
        { 
            BackupTintColor();
        }

        Visible = true;
    }

    public bool Visible
    {
        // activeSelf reflects only this object's own flag, so a card under an inactive parent
        // still reads as visible.
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public void Apply()
    {
        if (OnApply != null) OnApply(this.Card);
    }

    public virtual void Release()
    {
        ReleaseUIInteractionFilter();        
    }

    protected void ReleaseUIInteractionFilter()
    {
        // Interaction is restored and the filter unregistered only when the tutorial controller,
        // found in Context by name, holds this card's filter.
        UIInteractionFilter filter = gameObject.GetComponent<UIInteractionFilter>();

        if (filter != null)
        {
            TutorialUIInteractionController tutorialUIInteractionController =
                Context.Instance.GetObject<TutorialUIInteractionController>("tutorialUIInteractionController");
            if (tutorialUIInteractionController.ContainsFilter(filter))
            {
                filter.RestoreAllInteraction();
                tutorialUIInteractionController.RemoveFilter(filter.interactionId);
            }            
        }
    }

    public virtual void Restore()
    {
        
    }

    public virtual void Refresh()
    {
        // Fetches the localisation object from Context again on every refresh.
        this.i18n = Context.Instance.GetObject<I18n>("i18n");
    }

    public override bool RequiresContext
    {
        get { return false; }
    }

    #endregion

    public void MarkAsChanged()
    {
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
        {
            widget.MarkAsChanged();
        }
    }

    public Bounds GetBounds()
    {
        return NGUIMath.CalculateRelativeWidgetBounds(transform);
    }

    public UIPanel uiPanel
    {
        get { return transform.parent.GetComponent<UIPanel>(); }
    }

    protected override void Init()
    {
        base.Init();

        // The snapshot is taken before the faces are resolved, and it covers inactive widgets too.
        if (EnableAlphaFade)
        {
            // Backup alpha of all widgets
            BackupTintColor();
        }
        // Faces already assigned are kept; only missing ones are found by child name.
        FrontFace = (FrontFace != null) ? FrontFace : this.gameObject.GetGameObjectByName("FrontFace");
        BackFace = (BackFace != null) ? BackFace : this.gameObject.GetGameObjectByName("BackFace");
        InfoFace = (InfoFace != null) ? InfoFace : this.gameObject.GetGameObjectByName("InfoFace");
    }

    /// <summary>
    /// Shows each cost in the grid, in place of those shown before.
    /// </summary>
    protected void FillCostsGrid(UIGrid grid, List<ItemInfo> costs)
    {
        // The grid is cleared before the null check, so passing null empties it.
        NGUIUtils.ClearGrid(grid);
        if (costs == null)
        {
            return;
        }
        foreach (ItemInfo cost in costs)
        {
            // Each cost gets its own prefab instance, named after the cost, with the icon's atlas
            // and sprite and the quantity label set from it.
            var costItem = (GameObject)Instantiate(AssetsManager.LoadPrefab<GameObject>(COST_ITEM_PREFAB));
            costItem.transform.AttachToParent(grid.transform);
            costItem.name = cost.name;
            UISprite icon = UnityUtils.GetComponentByName<UISprite>(costItem, "icon");
            icon.atlas = NGUIUtils.FindAtlas(cost.atlasName);
            icon.spriteName = cost.iconName;
            UnityUtils.GetComponentByName<UILabel>(costItem, "quantity").text = cost.quantity.ToString();
        }
        // Repositions the grid once, after all children have been added.
        grid.Reposition();
    }
}
