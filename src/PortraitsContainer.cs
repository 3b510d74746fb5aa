using UnityEngine;
using Calnorex.Commons.Utils.Unity;

public class PortraitsContainer : MonoBehaviour
{
    [SerializeField]
    private Color ambientColor = Color.white;
    public Color AmbientColor
    {
        get { return ambientColor; }
        set
        {
            // Only an actual change is pushed to the manager, so setting the same colour again
            // does nothing.
            if (value != ambientColor)
            {
                ambientColor = value;
                UpdateAmbient();
            }
        }
    }

    /// <summary>
    /// Assigning a manager does not apply the colour; call UpdateAmbient afterwards.
    /// </summary>
    public PortraitsManager Manager { get; set; }

	public void UpdateAmbient()
    {
        // can't apply when Manager is null
        if (Manager == null)
            return;

		Manager.SetAmbientLight(ambientColor);
	}

    /// <summary>
    /// With ambientShaders, the stage's materials first move to their shaders lit by the ambient
    /// colour.
    /// </summary>
    public void UpdateAmbient(bool ambientShaders)
    {
        if (ambientShaders)
        {
            gameObject.ChangeShaderVersionRecursively(" Ambient");
        }
        UpdateAmbient();
    }

    /// <summary>
    /// The stage's part of that name.
    /// </summary>
    public Transform GetAnchor(string anchorName)
    {
        return transform.Find(anchorName);
    }

    /// <summary>
    /// Puts the view on the stage, under its holder of that name when one is named.
    /// </summary>
    public void PlaceView(ActorViewController view, string holderName)
    {
        if (view == null)
        {
            return;
        }
        Transform holder = string.IsNullOrEmpty(holderName) ? null : GetAnchor(holderName);
        view.transform.parent = holder != null ? holder : transform;
        view.transform.localPosition = Vector3.zero;
    }
}
