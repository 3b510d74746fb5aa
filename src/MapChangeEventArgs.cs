/*
 * Event arguments for a map change that carry the victory flag and mission codes, and expose a
 * target id computed once at construction.
 */
using Calnorex.Commons.Events;

public class MapChangeEventArgs : BasicEventArgs {
    private string targetId;

    public MapChangeEventArgs(bool victory, int? missionCode) 
    : this(victory, new int?[] { missionCode }) {
    }

    public MapChangeEventArgs(bool victory, int?[] missionCodes) 
    : base() {
        Victory = victory;
        MissionCodes = missionCodes;

        // A defeat with exactly one code appends it, so defeat with code 7 gives "Defeat-7". A
        // victory, or any other code count, gives plain "Victory" or "Defeat".
        targetId = (victory? "Victory" : "Defeat") + (victory || MissionCodes.Length != 1? string.Empty : "-" + MissionCodes[0]);
    }

    public override string Name {
        get { return "MAP_CHANGE"; }
    }

    public bool Victory {
        get; private set;
    }

    public int?[] MissionCodes {
        get; private set;
    }

    public override object TargetId {
        get { return targetId; }
    }
}
