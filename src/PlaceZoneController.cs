/*
 * Shows a placement footprint that follows its parent each update, snapped to the grid and shifted
 * by half its size. It switches its sprite and arrows between valid and invalid looks. Init must
 * run after width and depth are set, because it uses them to scale the object and to cache the
 * offset.
 */
using UnityEngine;
using Calnorex.Commons.Injection;
using Calnorex.Commons.Utils.Geom;

public class PlaceZoneController : UpdateableActor {
    [HideInInspector]
    public float width, depth;

    private const string VALID_SPRITE = "validArea";
    private const string INVALID_SPRITE = "invalidArea";

    public UISprite zone;
    public GameObject validArrows;
    public GameObject invalidArrows;

    private Vector3 offset;
    public GameObject container;

    bool valid = true;

    public bool Valid {
        set {
            // Visuals update only when the value changes. The field starts true, so the scene's
            // initial sprite and arrows must already show the valid look.
            if (value != valid) {
                valid = value;
                zone.spriteName = !valid ? INVALID_SPRITE : VALID_SPRITE;
                validArrows.SetActive(valid);
                invalidArrows.SetActive(!valid);
            }
        }
    }

    protected override void Init() {
        base.Init();

        transform.localScale = new Vector3(width, 4f, depth);
        // Half-size shift: with width 3 and depth 2 the offset is (1.5, 0, 1).
        offset = new Vector3(width/2f, 0f, depth/2f);

        container.SetActive(true);
    }

    protected override void Updating() {
        base.Updating();

        Vector3 parentPosition = transform.parent.position;
        // A fixed height is set before snapping, keeping the zone slightly above the ground
        // whatever the parent's height.
        parentPosition.y = 0.2f;
        parentPosition = GeomUtils.Snap(parentPosition, Vector3.one) + offset;

        transform.position = parentPosition;
    }

}
