using UnityEngine;

public class SpawnParticles : MonoBehaviour {
	public int StepX;
	public int StepY;
	public int StepZ;

	void Start () {

	}

	/// <summary>
	/// Needs a BoxCollider on this object. It places (StepX+1)·(StepY+1)·(StepZ+1) copies on an
	/// evenly spaced grid across the box, e.g. StepX 2 gives x at -size/2, 0 and +size/2.
	/// </summary>
	private void Spawn(Transform particlePrefab){
		BoxCollider bc = GetComponent<BoxCollider>();			// must have one...
		
		for(int x = 0;x <= StepX;x++){
			for(int y = 0;y <= StepY;y++){
				for(int z = 0;z <= StepZ;z++){
					
					Vector3 pos = transform.position;
					// init the position at the center of the given anchor
					// now displace the no-uniform distribution
					pos += bc.center + transform.right*Mathf.Lerp(-bc.size.x/2f, bc.size.x/2f, (float)x/Mathf.Max(StepX,1)) +
						transform.up*Mathf.Lerp(-bc.size.y/2f, bc.size.y/2f, (float)y/Mathf.Max(StepY,1)) +
							transform.forward*Mathf.Lerp(-bc.size.z/2f, bc.size.z/2f, (float)z/Mathf.Max(StepZ,1));	
					
					Transform particle = (Transform)Instantiate(particlePrefab, pos, Quaternion.identity);
				}
			}
		}
	}
}
