/*
 * One row in the cinematics list: it shows available or locked visuals, fills its localized text
 * from its entry and asks the owning popup to play it when pressed.
 */
using Calnorex.Commons.Tasks;
using Calnorex.Commons.Utils.Unity;
using Calnorex.Commons.Settings;

using UnityEngine;




public class CinematicsPopupItem : Actor
{
	// visuals
	public GameObject AvailableContainer;
	public GameObject LockedContainer;
	public LocaleFiller LocaleFiller;


	// other
	CinematicsPopup popup;





	/// <summary>
	/// The popup and ItemInfo are set before returning, so Init can read ItemInfo.
	/// </summary>
	public static CinematicsPopupItem Create(CinematicsPopup popup, CinematicItemInfo itemInfo)
	{
		GameObject prefab = UnityUtils.LoadPrefab("Popups/Cinematics/CinematicsPopupItem");
		CinematicsPopupItem instance = prefab.GetComponent<CinematicsPopupItem>();
		instance.popup = popup;
		instance.ItemInfo = itemInfo;

		return instance;
	}




	public CinematicItemInfo ItemInfo { get; private set; }




	// Lifecycle
	protected override void Init()
	{
		base.Init();

		AvailableContainer.SetActive(ItemInfo.Available);
		LockedContainer.SetActive(!ItemInfo.Available);
		UpdateLocalization();
	}




	void UpdateLocalization()
	{
		LocaleFiller.Refresh(ItemInfo.LocalizationReplaceObj);
	}



	// external interaction
	public void PlayPressed()
	{
		// Presses on locked rows are ignored.
		if (ItemInfo.Available)
		{
			popup.PlayCinematic(this);
		}
	}
}
