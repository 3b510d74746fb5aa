/*
 * A named login action that exposes its request as a JSON object.
 */
#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Communication.Login.Actions
{
    public interface ILoginAction
    {
        string Name { get; }

        JSONObject RequestJson { get; }
    }
}
