/*
 * Category-change cinematic. After the base setup, it shows only the child named by the new
 * category's type in the ambient-effect, info and badge containers. It then reveals the badge's
 * level grid one entry at a time. Localization adds "Promoted" or "Demoted" and the level.
 */
using System.Collections;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Game.Combat.Cinematics;

public class MultiplayerCategoryChanged : InOutCinematic
{
	public GameObject BadgeContainer;
	public GameObject InfoContainer;
	public GameObject AmbientFXContainer;
	public float TimeBetweenBadges = 0.5f;

	private MultiplayerCategoryChangedInfo ChangeInfo { get { return info as MultiplayerCategoryChangedInfo; } }

	#region Actor

	protected override void Init()
	{
		base.Init();

		UpdateCategory();
	}

	#endregion Actor

	private void UpdateCategory()
	{
		SetVisibleCategory(AmbientFXContainer, ChangeInfo.NewCategory.Type);
		SetVisibleCategory(InfoContainer, ChangeInfo.NewCategory.Type);
		GameObject badge = SetVisibleCategory(BadgeContainer, ChangeInfo.NewCategory.Type);
		if (badge != null)
			StartCoroutine(ShowLevel(badge));
	}

	private GameObject SetVisibleCategory(GameObject container, string categoryType)
	{
		container.SetChildrenActive(false);

		Transform t = container.transform.FindChild(categoryType);
		if (t != null)
		{
			t.gameObject.SetActive(true);
			return t.gameObject;
		}

		return null;
	}

	IEnumerator ShowLevel(GameObject container)
	{
		UIGrid levelGrid = container.GetComponentInChildren<UIGrid>(true);
		levelGrid.gameObject.SetChildrenActive(false);

		int levelContainerCount = levelGrid.transform.childCount;
		// Walks the children from the end and destroys those beyond the level; with 5 children and
		// level 3, indices 4 and 3 are destroyed and 3 remain.
		for (int i = levelContainerCount - 1; i >= 0 ; i--)
		{
			if (i + 1 > ChangeInfo.NewCategory.Level)
				Destroy(levelGrid.transform.GetChild(i).gameObject);
		}

		// Destroy takes effect only at the end of the frame, so the grid is repositioned after the
		// removed entries are gone.
		yield return new WaitForEndOfFrame();
		levelGrid.Reposition();

		// Level entries are revealed only after the In animation has ended, then one every
		// TimeBetweenBadges seconds.
		while(!inAnimationEnded)
			yield return null;

		for (int i = 0; i < ChangeInfo.NewCategory.Level; i++)
		{
			levelGrid.transform.GetChild(i).gameObject.SetActive(true);
			yield return new WaitForSeconds(TimeBetweenBadges);
		}
	}

	protected override void RefreshLocalization()
	{
		AddLocalization("changeType", ChangeInfo.Promoted ? "Promoted" : "Demoted");
		AddLocalization("level", ChangeInfo.NewCategory.Level);

		base.RefreshLocalization();
	}
}
