/*
 * Multi-prefab step that resolves the base prefab name's "teamId" key to the "teamId" parameter
 * through NameResolver.
 */
using System.Collections.Generic;
using Calnorex.Commons.Tasks.Parameter;
using Calnorex.Commons.Tasks.Unity;
using Calnorex.Commons.Utils.Resolver;

namespace Calnorex.Game.Tasks.Unity
{
    public class CreateTeamPrefabsSubTask : CreatePrefabsSubTask
    {

        public CreateTeamPrefabsSubTask(Dictionary<string, ITaskParameter> parameters) : base(parameters) { }

        protected override string GetPrefabName()
        {
            string teamId = GetParameterValue<string>("teamId");

            // Unlike CreateTeamPrefabSubTask, this has no empty-name check, and the base name goes
            // to NameResolver as is.
            string prefabName = base.GetPrefabName();

            return NameResolver.Resolve(prefabName, new Dictionary<string, string>()
            {
                {"teamId", teamId}
            });
        }
    }
}
