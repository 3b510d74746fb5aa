/*
 * Test actor that moves its transform by a fixed offset on each update, with no scaling by frame
 * time, and runs without a context.
 */
using UnityEngine;

public class TestParticlesMover : UpdateableActor
{
    public Vector3 speed = Vector3.right;
    
    public override bool RequiresContext
    {
        get { return false; }
    }

    protected override void Updating()
    {
        base.Updating();

        transform.position += speed;
    }
}
