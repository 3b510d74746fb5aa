/*
 * Forwards camera-controller calls to whichever ICameraController component is on, under or above
 * the main camera, looking it up again on every call. It also maps world positions from the main
 * camera into the NGUI 2D and 3D camera spaces. The NGUI cameras are found by tag and cached once
 * found. The layer manager and HUD controllers are reached through the 2D camera's hierarchy. One
 * lazily created instance is shared through Instance.
 */
using UnityEngine;

public class CameraControllerProxy : ICameraController {
    private Camera cameraNGUI2D = null;
    private Camera cameraNGUI3D = null;

    public bool IsKinematic { 
        get { 
            // IsKinematic reads as false and drops writes when no controller is found, unlike
            // MinZoom, MaxZoom and GetCurrentLinearZoom, which call the looked-up controller
            // directly.
            return GetController() != null && GetController().IsKinematic;
        } 
        set { 
            if (GetController() != null)
                GetController().IsKinematic = value;
        } 
    }
    
    public float MinZoom {
        get {
            return GetController().MinZoom;
        } 
        set {
            GetController().MinZoom = value;
        }
    }
    public float MaxZoom {
        get {
            return GetController().MaxZoom;
        } 
        set {
            GetController().MaxZoom = value;
        }
    }

    public float GetCurrentLinearZoom()
    {
        return GetController().GetCurrentLinearZoom();
    }

    public Vector3 GetScreenPosition(Vector3 worldPos)
    {
        ICameraController controller = GetController();
        // With no controller the result is the zero vector, not a projected position.
        return controller == null ? Vector3.zero : controller.GetScreenPosition(worldPos); 
    }

    public Camera GetCamera()
    {
        return Camera.main;
    }
    
    public Camera GetNGUI2DCamera()
    {
        // The cache is refilled only while it is null, so while no tagged camera exists, every
        // call searches all cameras again.
        cameraNGUI2D = cameraNGUI2D == null ? FindCameraByTag("NGUI2D") : cameraNGUI2D;
        return cameraNGUI2D;
    }

    public LayerManager GetLayerManager()
    {
        Camera cameraNGUI = GetNGUI2DCamera();
        if(cameraNGUI == null)
            return null;
        return cameraNGUI.gameObject.GetComponentInParent<LayerManager>();
    }

    public T GetHUDController<T>() where T : IHUDController
    {
        LayerManager layerManager = GetLayerManager();
        if (layerManager == null)
            return default(T);

        return layerManager.hudPanel.GetComponentInChildren<T>();
    }

    public Camera GetNGUI3DCamera()
    {
        cameraNGUI3D = cameraNGUI3D == null ? FindCameraByTag("NGUI3D") : cameraNGUI3D;
        return cameraNGUI3D;
    }

    private Camera FindCameraByTag(string tag)
    {
        Camera[] cameras = Camera.allCameras;
        for (int i = 0; i < cameras.Length; i++)
        {
            // Returns the first active, enabled camera with the tag in Camera.allCameras order, or
            // null if there is none.
            if (cameras[i].isActiveAndEnabled && cameras[i].CompareTag(tag))
                return cameras[i];
        }
        return null;
    }

    public ICameraController GetController()
    {
        Camera cameraMain = GetCamera();
        if (cameraMain == null)
            return null;

        // The search covers the camera's own object and its children before its parents, so a
        // controller below the camera wins over one above it.
        ICameraController controllerComponent = cameraMain.GetComponentInChildren<ICameraController>();
        if (controllerComponent != null)
            return controllerComponent;

        controllerComponent = cameraMain.GetComponentInParent<ICameraController>();
        return controllerComponent;
    }

    public T GetController<T>() where T: Component, ICameraController
    {
        Camera cameraMain = GetCamera();
        if (cameraMain == null)
            return null;

        T controllerComponent = cameraMain.GetComponentInChildren<T>();
        if (controllerComponent != null)
            return controllerComponent;

        controllerComponent = cameraMain.GetComponentInParent<T>();
        return controllerComponent;
    }

    private static CameraControllerProxy instance = null;

    public static CameraControllerProxy Instance
    {
        get
        {
            if (instance == null)
                instance = new CameraControllerProxy();
            return instance;
        }
    }

    public Vector3 CameraToNGUI2D(Vector3 worldPosition)
    {
        Camera cameraMain = GetCamera();

        Vector3 cameraViewportPosition = cameraMain != null ? cameraMain.WorldToViewportPoint(worldPosition) : Vector3.zero;
        // Zeroing z places the result at zero distance from the NGUI 2D camera, so only viewport x
        // and y carry over. Without a main camera the point maps from the viewport origin.
        cameraViewportPosition.z = 0;
        return GetNGUI2DCamera().ViewportToWorldPoint(cameraViewportPosition);
    }

    public Vector3 CameraToNGUI3D(Vector3 worldPosition)
    {
        Camera cameraMain = GetCamera();
        Vector3 cameraViewportPosition = cameraMain.WorldToViewportPoint(worldPosition);
        Camera cameraNGUI3D = GetNGUI3DCamera();
        LayerManager layerManager = GetLayerManager();
        if (layerManager != null)
        {
            Vector3 panelScale = layerManager.popups3DPanel.transform.lossyScale;
            // Each position is divided component-wise by its lossy scale before the distance is
            // taken. For example, position (2, 4, 10) with scale (0.5, 0.5, 0.5) becomes (4, 8,
            // 20). The magnitude of the difference then sets the viewport depth.
            Vector3 worldCenterNGUI3D = Vector3.Scale(layerManager.popups3DPanel.transform.position, new Vector3(1f / panelScale.x, 1f / panelScale.y, 1f / panelScale.z));
            Vector3 cameraScale = cameraNGUI3D.transform.lossyScale;
            Vector3 worldTranslationNGUI3D = Vector3.Scale(cameraNGUI3D.transform.position, new Vector3(1f / cameraScale.x, 1f / cameraScale.y, 1f / cameraScale.z));
            Vector3 worldVectorCameraToNGUI3D = worldCenterNGUI3D - worldTranslationNGUI3D;
            cameraViewportPosition.z = worldVectorCameraToNGUI3D.magnitude;
        }
        else
        {
            Vector3 worldTranslationNGUI3D = cameraNGUI3D.transform.localPosition;
            // Without a layer manager the depth is the negated local z of the 3D camera, so a
            // local z of -700 gives a depth of 700.
            cameraViewportPosition.z = -worldTranslationNGUI3D.z;
        }
        Vector3 newposition = cameraNGUI3D.ViewportToWorldPoint(cameraViewportPosition);
        // Flattening z after projection keeps only the x and y of the point in NGUI 3D space.
        newposition.z = 0;
        return newposition;
    }
}
