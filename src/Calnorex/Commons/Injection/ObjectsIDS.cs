/*
 * String constants for ids of context objects, each equal to its own name. A constant finds its
 * object only if the context definitions use the same id.
 */
namespace Calnorex.Commons.Injection
{
    /// <summary>
    /// Ids of context objects, for callers that name them through constants.
    /// </summary>
    public static class ObjectsIDS
    {
        public const string applicationManager = "applicationManager";
        public const string billingFacade = "billingFacade";
        public const string cameraInput = "cameraInput";
        public const string i18n = "i18n";
        public const string itemFacade = "itemFacade";
        public const string popupManager = "popupManager";
        public const string soundManager = "soundManager";
        public const string stockFacade = "stockFacade";
        public const string switchService = "switchService";
        public const string trackingService = "trackingService";
    }
}
