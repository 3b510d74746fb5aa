/*
 * A goal state exposed only through its string name.
 */
namespace Calnorex.Commons.Models.Goals
{
    public interface IGoalState
    {
        string Name { get; }
    }
}
