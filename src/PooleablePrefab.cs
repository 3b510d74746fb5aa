/*
 * Tags a pooled prefab instance with the pool name and path set by Init, and hands it back to
 * PrefabsPoolManager either at once or after a delay.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Unity;

public class PooleablePrefab : MonoBehaviour 
{
	public string PoolName { get; protected set; }
	public string Path { get; protected set; }

	public void Init( string poolName, string path )
	{
		Path = path; 
		PoolName = poolName; 
	}

	public void Release()
	{
        PrefabsPoolManager.Instance.ReleasePrefabInstance(this);
        // Cancels any pending delayed release.
        StopAllCoroutines();
	}

	public void Release( float time )
	{
        StartCoroutine(WaitAndRelease(time));
	}

    IEnumerator WaitAndRelease(float time)
    {
        yield return new WaitForSeconds(time);
        Release();
    }
}
