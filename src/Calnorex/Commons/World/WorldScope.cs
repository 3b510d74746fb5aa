/*
 * Immutable pair that maps a world id to the scope name used to pick that world's scene.
 */
using System;

namespace Calnorex.Commons.World
{
    public class WorldScope
    {
        public WorldScope(string scope, string id)
        {
            Scope = scope;
            Id = id;
        }

        public String Scope { get; private set; }
        public String Id { get; private set; }
    }
}
