/*
 * Plain arena category record whose code, name, type, level and From value are all fixed by the
 * constructor; private setters keep every field read-only outside the class.
 */
namespace Calnorex.Game.Models.Arena.Definitions
{
    /// <summary>
    /// The definition of the arena categories.
    /// </summary>
    public class CategoryDefinition
    {
        public int Code { get; private set; }
        public string Name { get; private set; }
        public string Type { get; private set; }
        public int Level { get; private set; }
        public int From { get; private set; } 

        public CategoryDefinition(int code, string name, string type, int level, int from)
        {
            Code = code;
            Name = name;
            Type = type;
            Level = level;
            From = from;
        }
    }
}
