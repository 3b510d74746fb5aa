using UnityEngine;
using System.Collections;

// destroys (or deactivates) the particle system's object once all of its particles are gone
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	/// <summary>
	/// Restarted on every enable, so a pooled object that was only deactivated is watched again
	/// when reused.
	/// </summary>
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive()
	{
		while (true)
		{
			// Polling every half second means removal can lag the last particle by up to 0.5 s.
			yield return new WaitForSeconds(0.5f);
			if (!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if (OnlyDeactivate)
					gameObject.SetActive(false);
				else
					Destroy(gameObject);
				break;
			}
		}
	}
}
