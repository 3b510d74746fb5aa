namespace Calnorex.Commons.Controllers
{
    /// <summary>
    /// A locked building that stands for a group of buildings of one kind (the docks): the group
    /// is built as one, and its sign and ready icon stand on the group's sign anchor.
    /// </summary>
    public class LockedBuildingsGroupedController : LockedBuildingController
    {
    }
}
