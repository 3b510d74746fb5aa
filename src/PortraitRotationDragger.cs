/*
 * Turns horizontal drags on this object into rotation of a portrait around the vertical axis, with
 * inertia after release. The drag callbacks only set flags and store the latest delta. Updating
 * applies them once a frame. It rotates by the clamped delta in a frame that got a fresh drag
 * delta, and when no drag is in progress it starts an inertia coroutine and clears the delta.
 * Clicks and double clicks are forwarded to the OnPressed and OnDoublePressed callbacks.
 */
using System;
using System.Collections;
using UnityEngine;

public class PortraitRotationDragger : UpdateableActor
{
    public Action OnPressed;
    public Action OnDoublePressed;
    
    public float DragRatio = 0.5f;

    public float MaxRotationAngle = 12f;

    public float InertiaFallSecs = 0.3f;

    private bool justDragged = false;
    private bool dragging = false;
    private bool applyingInertia = false;

    private Vector2 deltaDrag = Vector2.zero;

    private SingleViewPortrait portrait;

    public override bool RequiresContext
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// This is true only in a frame where a drag is in progress and OnDrag delivered a delta since
    /// the last Updating. Updating clears justDragged every frame.
    /// </summary>
    private bool Dragging
    {
        get
        {
            return this.dragging && this.justDragged;
        }
    }

    public void SetPortrait(SingleViewPortrait portrait)
    {
        this.portrait = portrait;       
    }

    public void ResetRotation()
    {
        if (this.portrait != null)
            this.portrait.ResetRotation();
    }

    public void ResetRotation(float seconds)
    {
        if (this.portrait != null)
            this.StartCoroutine(this.SettingRotation(this.portrait.LocalRotation,
                this.portrait.InitialRotation, 0.5f));

    }

    private IEnumerator Rotating(Vector3 axis, float targetAngle, float secs)
    {
        float elapsedTime = 0f;
        while (elapsedTime < secs && this.portrait != null)
        {
            // angleStep grows with time, so the rotation applied each frame falls linearly from
            // targetAngle to zero. For example, a target of 9 over 0.3 s rotates by 6 at 0.1 s.
            var angleStep = targetAngle * elapsedTime / secs;
            this.portrait.Rotate(Vector3.up, targetAngle - angleStep);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        this.applyingInertia = false;
    }

    private IEnumerator SettingRotation(Quaternion fromAngle, Quaternion toAngle, float secs)
    {
        float elapsedTime = 0f;
        while (elapsedTime < secs && this.portrait != null)
        {
            this.portrait.LocalRotation =
                Quaternion.Lerp(fromAngle, toAngle, elapsedTime / secs);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    private void StopDragging()
    {
        this.dragging = false;
        this.justDragged = false;
        // Stopping all coroutines also cancels any inertia or reset easing still running.
        this.StopAllCoroutines();
    }

    public void OnDragStart()
    {
        this.StopDragging();
        this.deltaDrag = Vector2.zero;
        this.dragging = true;
    }

    public void OnDrag(Vector2 delta)
    {
        if (this.dragging)
        {
            this.deltaDrag = delta;
            this.justDragged = true;
            this.applyingInertia = false;
            // The drag ends as soon as the current touch is no longer over this object.
            if (UICamera.currentTouch.current != this.gameObject)
                this.OnDragEnd();
        }
    }

    public void OnDragEnd()
    {
        this.StopDragging();
    }

    public void OnClick()
    {
        if (this.OnPressed != null)
            this.OnPressed();
    }

    public void OnDoubleClick()
    {
        if (this.OnDoublePressed != null)
            this.OnDoublePressed();
    }

    protected override void Updating()
    {
        base.Updating();

        if (this.portrait != null)
        {
            if (this.Dragging)
            {
                this.portrait.Rotate(Vector3.up, GetDragRotationAngle());
            }
            else if (!this.dragging)
            {
                this.applyingInertia = true;
                // The last clamped angle seeds the inertia. Zeroing the delta afterwards keeps the
                // same inertia from starting again in later frames.
                this.StartCoroutine(this.Rotating(Vector3.up, GetDragRotationAngle(), this.InertiaFallSecs));
                this.deltaDrag = Vector2.zero;
            }
            if (this.justDragged)
                this.justDragged = false;
        }
    }

    private float GetDragRotationAngle()
    {
        // For example, a delta.x of 30 with a ratio of 0.5 gives 15. That is clamped to 12 and
        // negated to -12.
        return -Mathf.Clamp(this.deltaDrag.x * this.DragRatio,
            -this.MaxRotationAngle, this.MaxRotationAngle);
    }
}
