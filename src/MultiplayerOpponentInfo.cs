using System.Collections.Generic;
using Calnorex.Game.Models.Arena;

/// <summary>
/// The HUD's card of the arena opponent: his name, his battle points and his badge.
/// </summary>
public class MultiplayerOpponentInfo : Actor
{
    public UserBadgeView Badge;
    public LocaleFiller Locale;

    public override bool RequiresContext
    {
        get { return false; }
    }

    public void SetOpponent(ArenaPlayer opponent)
    {
        Badge.Setup(opponent.BattlePoints);
        Locale.Refresh(new Dictionary<string, object> {
            { "opponentName", opponent.Nickname },
            { "opponentPoints", opponent.BattlePoints }
        });
    }
}
