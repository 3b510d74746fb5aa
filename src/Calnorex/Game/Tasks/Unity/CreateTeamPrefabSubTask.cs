/*
 * Prefab-creating step whose prefab name is the base name, with the "teamId" key resolved to the
 * "teamId" parameter by NameResolver.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Tasks.Unity;
using Calnorex.Commons.Utils.Resolver;

namespace Calnorex.Game.Tasks.Unity
{
    public class CreateTeamPrefabSubTask : CreatePrefabSubTask
    {

        public CreateTeamPrefabSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        protected override string GetPrefabName()
        {
            string teamId = GetParameterValue<string>("teamId");

            string prefabName = base.GetPrefabName();
            // A null or empty base name returns null before any resolving.
            if (string.IsNullOrEmpty(prefabName))
            {
                return null;
            }

            return NameResolver.Resolve(prefabName, new Dictionary<string, string>()
            {
                {"teamId", teamId}
            });
        }
    }
}
