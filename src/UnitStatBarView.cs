using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity;

/// <summary>
/// A row of the stats of a mission's enemies: the stat's icon, and its texts filled with the
/// stat's name and value.
/// </summary>
public class UnitStatBarView : MonoBehaviour
{
	public void SetupStatView(string statName, string iconName, string value)
	{
		UnityUtils.GetComponentByName<UISprite>(gameObject, "icon").spriteName = iconName;
		var replaceObj = new Dictionary<string, object> { { "statName", statName }, { "statValue", value } };
		GetComponent<LocaleFiller>().Refresh(replaceObj);
	}
}
