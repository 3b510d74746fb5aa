/*
 * Slot type that loads its view from "Popups/logMapBar" and returns null for ReplaceObj, so it
 * supplies no replacement values.
 */
using UnityEngine;

public class MapLogSlot : GenericSlotBase {
    public override string AssetPath{
        get{return "Popups/logMapBar";}
    }
    
    public override System.Collections.Generic.Dictionary<string, object> ReplaceObj{
        get{return null;}
    }
}
