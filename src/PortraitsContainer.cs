using UnityEngine;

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
}
