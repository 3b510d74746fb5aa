/*
 * One waypoint of a rail camera grid, holding its grid coordinates and the Distance and End values
 * its controller computes. It runs in edit mode too, and destroying it detaches it from its
 * controller.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RailCameraWaypoint : MonoBehaviour {
    public Vector3 Distance = new Vector3();
    public Vector3 End = new Vector3();
    public RailCameraController CameraController;
    public int coorX;
    public int coorY;
    public int coorZ;

    private float gizmoScale;

    public RailCameraWaypoint() {
        // Setting the value through the property also sets GizmosScale to one on every axis.
        GizmoScale = 1;
    }

    public Vector3 Position {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion Rotation {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    public float GizmoScale {
        get {
            return gizmoScale;
        }
        set {
            gizmoScale = value;
            GizmosScale = new Vector3(value, value, value);
        }
    }

    public Vector3 GizmosScale {
        get; private set;
    }

    public void RemoveFromController() {
        if (CameraController != null) {
            CameraController.TryRemoveWaypoint(this);
        }
    }

    private void OnDestroy() {
        RemoveFromController();
    }
}
