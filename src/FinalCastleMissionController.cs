using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controlador de missão de ataque ao castelo final do Yamamoto
/// a escala visual do castelo é aumentada
/// </summary>
public class FinalCastleMissionController : CastleMissionController
{
    protected override float GetMissionScale()
    {
        // Scales whatever the base castle scale is, e.g. 1.0 becomes 1.3.
        return base.GetMissionScale() * 1.3f;
    }

    protected override Dictionary<string, object> GetReplaceObjectTooltip()
    {
        // A new dictionary each call, so callers may modify it freely.
        Dictionary<string, object> args = new Dictionary<string, object>();
        // Key names must match what the tooltip reader expects.
        args.Add("messageId", "YammaCastleNotAvailable");
        args.Add("type", "Map");
        return args;
    }
}
