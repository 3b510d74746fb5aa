/*
 * Restyles its own game object on Start by asking the shared skin manager for the skin that
 * matches the three inspector fields, and logs a warning when none is registered.
 */
using Calnorex.Commons.Skins;
using Calnorex.Commons.Injection;
using UnityEngine;
using log4net;
using System.Reflection;

public class SkinController : MonoBehaviour
{
        protected readonly ILog log =
             LogManager.GetLogger("Calnorex.View." + MethodInfo.GetCurrentMethod().DeclaringType.Name);


    public string skinId;

    public string skinType;

    public string parentName;

	// Use this for initialization
    public void Start()
    {
        var skinManager = Context.Instance.GetObject<SkinManager>("skinManager");
        // Skins must already be registered, for example by UISkinsParser, before Start runs, or
        // the lookup misses.
        var skin = skinManager.Find(skinId, skinType, parentName);
        if (skin != null)
        {
            skin.Skin(gameObject);
        }
        else
        {
            log.WarnFormat("Skin with id {0} of type {1} child of {2} can't be located", skinId, skinType, parentName);
        }
    }
}
