/*
 * Card actor that records the colors of all its NGUI widgets, plus label effect colors, at Init,
 * and can then tint, fade from those recorded colors or restore them. It stores drag state passed
 * to its drag handlers. FlipToFace swaps the visible face either at once or through a coroutine
 * that turns the card edge-on, swaps faces and mirrors the face's parent on x for the second half.
 * The flipping and mirroredParent fields let a new flip cancel a running one and undo its mirror.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Card : Actor {

	public Card() {
	}

	protected override void Init() {
		base.Init();
		BackupTintColor();
	}

	private Dictionary<UIWidget, Color> cachedColors;
	private Dictionary<UIWidget, Color> cachedBorders;
	private GameObject currentFace;
	private bool flipping;
	private Transform mirroredParent;

	private void BackupTintColor() {
		cachedColors = new Dictionary<UIWidget, Color>();
		cachedBorders = new Dictionary<UIWidget, Color>();
		// Includes inactive children; widgets added after Init have no entry, so RestoreTintColor
		// leaves them as they are and FadeColor starts them from white.
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets) {
			cachedColors[widget] = widget.color;
			UILabel label = widget as UILabel;
			if (label != null) {
				cachedBorders[label] = label.effectColor;
			}
		}
	}

	public void RestoreTintColor() {
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			if (cachedColors.ContainsKey(widget)) {
				widget.color = cachedColors[widget];
			}
			UILabel label = widget as UILabel;
			if (label != null) {
				// With no recorded effect color the label keeps its current one.
				label.effectColor = cachedBorders.ContainsKey(label) ? cachedBorders[label] : label.effectColor;
			}
		}
	}

	public void SetTintColor(Color color) {
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			widget.color = color;
			UILabel label = widget as UILabel;
			if (label != null) {
				label.effectColor = color;
			}
		}
	}

	public void FadeColor(Color color, float t) {
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			// Fades start from the recorded colors, not the current ones, so each call is
			// absolute: with red recorded, fading to black at t 0.5 gives (0.5, 0, 0) whatever the
			// previous call set.
			Color startColor = !cachedColors.ContainsKey(widget) ? Color.white : cachedColors[widget];
			widget.color = Color.Lerp(startColor, color, t);
			UILabel label = widget as UILabel;
			if (label != null) {
				Color borderStartColor = !cachedBorders.ContainsKey(label) ? Color.white : cachedBorders[label];
				label.effectColor = Color.Lerp(borderStartColor, color, t);
			}
		}
	}
	public bool Dragging { get; private set; }
	public Vector2 DeltaDrag { get; set; }

	/// <summary>
	/// Nothing here calls these three; they match the names of NGUI's drag messages.
	/// </summary>
	private void OnDragStart() {
		Dragging = true;
	}

	private void OnDrag(Vector2 delta) {
		DeltaDrag = delta;
	}

	private void OnDragEnd() {
		Dragging = false;
	}

	/// <summary>
	/// With fade, a running flip is stopped with StopAllCoroutines and its mirrored parent is
	/// flipped back so the new flip doesn't start from a negated scale. Without fade, picking the
	/// current face does nothing.
	/// </summary>
	public void FlipToFace(GameObject face, bool fade) {
		if (fade) {
			if (flipping) {
				flipping = false;
				StopAllCoroutines();
				if (mirroredParent != null) {
					Vector3 mirroredScale = mirroredParent.localScale;
					mirroredScale.x = -mirroredScale.x;
					mirroredParent.localScale = mirroredScale;
					mirroredParent = null;
				}
			}
			StartCoroutine(FlipCardCoroutine(face));

		}	else if (currentFace != face) {
			if (currentFace != null) {
				currentFace.SetActive(false);
			}
			face.SetActive(true);
			currentFace = face;
		}
	}

	/// <summary>
	/// Two phases of 0.2 s each: rotate 0→90°, swap faces while edge-on, negate the parent's x
	/// scale so the new face isn't shown reversed, then rotate 90→180°. At the end the scale is
	/// restored and the rotation reset to identity, which looks the same as 180° with the mirror.
	/// </summary>
	IEnumerator	FlipCardCoroutine(GameObject face) {
		flipping = true;
		float flipTime = 0.2f;
		for (float time = 0; time < flipTime; time += Time.deltaTime) {
			float t = time / flipTime;
			transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(0, 90, t), 0);
			yield return null;
		}
		// The loop stops on a frame before flipTime, so the angle is set to exactly 90° here.
		transform.localRotation = Quaternion.Euler(0, 90, 0);
		if(currentFace != null) {
			currentFace.SetActive(false);
		}
		face.SetActive(true);
		currentFace = face;
		// Vector3 is a struct, so the changed copy must be assigned back; the same copy is negated
		// again at the end to restore the sign.
		Vector3 localScale = face.transform.parent.localScale;
		localScale.x = -localScale.x;
		face.transform.parent.localScale = localScale;
		mirroredParent = face.transform.parent;

		for (float time = 0; time < flipTime; time += Time.deltaTime) {
			float t = time / flipTime;
			transform.localRotation = Quaternion.Euler(0, Mathf.Lerp(90, 180, t), 0);

			yield return null;
		}
		localScale.x = -localScale.x;
		face.transform.parent.localScale = localScale;
		mirroredParent = null;
		transform.localRotation = Quaternion.identity;
		flipping = false;
	}
}
