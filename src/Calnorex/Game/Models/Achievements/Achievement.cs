using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;

namespace Calnorex.Game.Models.Achievements
{
    /// <summary>
    /// Immutable snapshot of one achievement; the lists and the category set are held as given, not
    /// copied.
    /// </summary>
    public class Achievement
    {
        /// <summary>Gets the achievement code</summary>
        public int Code { get; private set; }

        /// <summary>Gets the achievement name</summary>
        public string Name { get; private set; }

        /// <summary>Gets the achievement progress</summary>
        public float Progress { get; private set; }

        /// <summary>Indicates if the achievement is completed</summary>
        public bool Completed { get; private set; }

        /// <summary>Indicates if the achievement is collected</summary>
        public bool Collected { get; private set; }

        /// <summary>Gets the achievement reward</summary>
        public IList<ItemInfo> Rewards { get; private set; }

        /// <summary>Gets the categories where this achievement belongs</summary>
        public HashSet<string> Categories { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="Achievement"/> class.</summary>
        /// <param name="code">The achievement code.</param>
        /// <param name="name">The achievement name.</param>
        /// <param name="progress">The achievement progress.</param>
        /// <param name="completed">Indicates if the achievement is completed.</param>
        /// <param name="collected">If the reward was already gathered.</param>        
        /// <param name="rewards">The achievement rewards.</param>
        /// <param name="categories">The categories.</param>
        public Achievement(int code, string name, float progress, bool completed, bool collected, IList<ItemInfo> rewards, HashSet<string> categories)
        {
            // Fields are assigned without checks, so null rewards or categories stay null and
            // callers must allow for that.
            Code = code;
            Name = name;
            Progress = progress;
            Completed = completed;
            Collected = collected;
            Rewards = rewards;
            // Categories is a set, so repeated category names collapse to one entry.
            Categories = categories;
        }
    }
}
