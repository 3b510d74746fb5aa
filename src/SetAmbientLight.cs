/*
 * Sets the ambient light colour once on enable when playing, and every frame in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetAmbientLight : MonoBehaviour {

    public Color ambient;

    private void OnEnable() {
        if (Application.isPlaying)
            RenderSettings.ambientLight = ambient;
    }

    private void Update () {
        if (!Application.isPlaying)
            RenderSettings.ambientLight = ambient;
    }
}
