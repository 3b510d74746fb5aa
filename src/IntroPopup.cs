/*
 * Intro popup that fades in three texts, each over 0.5 seconds. The close button stays inactive,
 * with its collider off, until the third text appears.
 */
using System.Collections;
using UnityEngine;

public class IntroPopup : GamePopup
{
	public GameObject text1;
	public GameObject text2;
	public GameObject text3;
	public GameObject btnClose;

	public IntroPopup()
	{
		this.BlockScreen = true;
		this.CloseOnBackgroundClick = false;
	}

	protected override void Init()
	{
		base.Init();
		// All three coroutines start together, so each delay counts from Init. The texts fade in
		// at 1, 4 and 7 seconds, not 1, 5 and 12.
		this.StartCoroutine("ShowText1");
		this.StartCoroutine("ShowText2");
		this.StartCoroutine("ShowText3");
		this.btnClose.SetActive(false);
		// Disabling the collider as well keeps the button from taking input until ShowText3 turns
		// both back on.
		this.btnClose.GetComponent<Collider>().enabled = false;
	}

	private IEnumerator ShowText1()
	{
		yield return new WaitForSeconds(1f);
		this.ShowObject(this.text1);
	}
	private IEnumerator ShowText2()
	{
		yield return new WaitForSeconds(4f);
		this.ShowObject(this.text2);
	}
	private IEnumerator ShowText3()
	{
		yield return new WaitForSeconds(7f);
		this.ShowObject(this.text3);
		this.btnClose.SetActive(true);
		this.btnClose.GetComponent<Collider>().enabled = true;
	}

	private void ShowObject(GameObject go)
	{
		TweenAlpha.Begin(go, 0.5f, 1);
	}
}
