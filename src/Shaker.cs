using UnityEngine;

/// <summary>
/// Shakes its object around where it stands: each frame the object is moved off by a random
/// amount up to the force on each axis, and put back when the shake ends or stops.
/// </summary>
public class Shaker : MonoBehaviour
{
    /// <summary>
    /// How long a shake lasts when it is given no duration, in seconds.
    /// </summary>
    public float Duration = 0.4f;

    private Vector3 force;
    private float remaining;
    private Vector3 offset;
    private bool shaking;

    public void Shake(Vector3 force, float? duration)
    {
        this.force = force;
        remaining = duration ?? Duration;
        shaking = true;
    }

    public void Stop()
    {
        transform.localPosition -= offset;
        offset = Vector3.zero;
        shaking = false;
    }

    private void LateUpdate()
    {
        if (!shaking)
        {
            return;
        }
        remaining -= Time.deltaTime;
        if (remaining <= 0)
        {
            Stop();
            return;
        }
        Vector3 next = new Vector3(Random.Range(-force.x, force.x), Random.Range(-force.y, force.y), Random.Range(-force.z, force.z));
        transform.localPosition += next - offset;
        offset = next;
    }
}
