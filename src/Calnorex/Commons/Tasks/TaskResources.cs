/*
 * Shared string keys naming task resources, as compile-time constants.
 */
namespace Calnorex.Commons.Tasks
{
    public class TaskResources
    {
        public const string MAIN_CAMERA = "mainCamera";
        public const string INPUT_FACADE = "inputFacade";
        public const string ITEM = "item";
    }
}
