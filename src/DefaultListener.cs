using UnityEngine;

/// <summary>
/// The first instance becomes the static listener and survives scene loads. Any later instance
/// destroys its own object.
/// </summary>
public class DefaultListener : MonoBehaviour {

	public static Transform listener;

    void Awake()
    {

        //Sorry but we only want one standard listener
        if (listener == default(Transform))
        {
            GameObject.DontDestroyOnLoad(gameObject);
            listener = this.transform;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
