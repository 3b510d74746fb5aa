/*
 * Base for camera gesture input: each update runs the handler for the current state, then compares
 * the drag and zoom flags with their values from before that update to raise start and end edges.
 * Subclasses fill the two state handlers and set the flags, positions and zoom value, while
 * callers poll the accessors.
 */
using UnityEngine;

public class CameraInput : UpdateableActor
{
	public override bool RequiresContext
	{
		get { return true; }
	}

	public InputFacade inputFacade;

	protected int lastActiveFingersCount;
	protected Vector2 startDragPosition;
	protected Vector2 lastDragPosition;
	protected Vector2 deltaDragPosition;

	protected bool OnStartDrag;
	protected bool OnEndDrag;
	protected bool OnDragging;
	protected bool OnZooming;
	protected bool OnStartZoom;
	protected bool OnEndZoom;

	protected float zoomValue = 1;

	public enum CameraInputState
	{
		WaitingInput,
		Dragging,
	}

	protected CameraInputState state;

	protected override void Updating()
	{
		base.Updating();

		bool oldOnDragging = OnDragging;
		bool oldOnZooming = OnZooming;

		UpdateState();

		// Edges last exactly one update: OnDragging going from false to true makes OnStartDrag
		// true for that update only, and false again on the next.
		OnStartDrag = !oldOnDragging && OnDragging;
		OnEndDrag = oldOnDragging && !OnDragging;

		OnStartZoom = !oldOnZooming && OnZooming;
		OnEndZoom = oldOnZooming && !OnZooming;
	}

	public void UpdateState()
	{
		switch (state)
		{
			case CameraInputState.WaitingInput:
				StateWaitingInput();
				break;
			// The Dragging state covers both dragging and zooming, so it runs the combined
			// handler.
			case CameraInputState.Dragging:
				StateZoomingAndDragging();
				break;
		}
	}

	protected virtual bool InputActive()
	{
		return false;
	}

	public bool StartDrag()
	{
		return OnStartDrag;
	}
	public bool EndDrag()
	{
		return OnEndDrag;
	}
	public bool StartZoom()
	{
		return OnStartZoom;
	}
	public bool EndZoom()
	{
		return OnEndZoom;
	}
	public bool Dragging()
	{
		return OnDragging;
	}
	public virtual bool Zooming()
	{
		return OnZooming;
	}
	public Vector2 StartDragPosition
	{
		get
		{
			return startDragPosition;
		}
	}
	public Vector2 DeltaDragPosition
	{
		get
		{
			return deltaDragPosition;
		}
	}
	public float ZoomValue
	{
		get
		{
			return zoomValue;
		}
	}

	protected virtual void StateWaitingInput()
	{
	}
	protected virtual void StateZoomingAndDragging()
	{
	}
}
