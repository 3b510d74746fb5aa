using System.Collections.Generic;
using Calnorex.Game.Models.Units;

/// <summary>
/// The HUD's card of the squad chosen to attack: its level and health.
/// </summary>
public class SelectedUnitInfo : Actor
{
    public LocaleFiller Locale;

    public override bool RequiresContext
    {
        get { return false; }
    }

    public void Show(Unit unit)
    {
        gameObject.SetActive(true);
        Locale.Refresh(new Dictionary<string, object> {
            { "unitLevel", unit.Level },
            { "unitHp", unit.Hp },
            { "unitMaxHp", unit.MaxHp }
        });
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
