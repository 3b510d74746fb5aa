/*
 * When activated, asks the injected world switcher to switch to SeaCombat, then plays a brief
 * scale pulse unless one is already running.
 */
using UnityEngine;
using System.Collections;
using Calnorex.Commons.Tasks;
using System.Collections.Generic;

public class MapShipController : Actor
{
	Camera worldCamera;
	/// <summary>
	/// Blocks a second pulse, which would otherwise cache an enlarged scale as its base.
	/// </summary>
	bool tapping;

	protected override void Init ()
	{
		base.Init ();
		ConfigureShipState();
	}

	private void ConfigureShipState()
	{
		UISprite uiSprite = gameObject.GetComponent<UISprite>();
	}
	
	public void Activate ()
	{
		Calnorex.Commons.Injection.Context.Instance.GetObject<WorldSwitcher>("worldSwitcher").SwitchTo("SeaCombat", null);
		if(!tapping) {			
			StartCoroutine(TapEffect());
		}
	}
	
	private IEnumerator TapEffect()
	{
		Transform tr = transform;
		Vector3 cachedScale = tr.localScale;
		tapping = true;
		for(float time=0; time<0.3f; time+=Time.deltaTime) {
			// PingPong only reaches 0.15, so the scale peaks near 1.0375 times the original, not
			// 1.25.
			tr.localScale = Vector3.Lerp(cachedScale,cachedScale*1.25f,Mathf.PingPong(time,0.15f));
			yield return null;
		}
		tr.localScale = cachedScale;
		tapping = false;
	}
}
