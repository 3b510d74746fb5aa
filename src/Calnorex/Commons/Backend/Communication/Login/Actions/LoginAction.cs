#region

using Calnorex.Commons.Utils.Json;

#endregion

namespace Calnorex.Commons.Backend.Communication.Login.Actions
{
    /// <summary>
    /// A step of a sign-in on the server: "login" signs in the user that the body names (a new
    /// one when it names none), "select" goes on with the user that a merge chose.
    /// </summary>
    public class LoginAction : ILoginAction
    {
        public const string Login = "login";
        public const string Select = "select";

        public LoginAction(string name, long userId)
        {
            Name = name;
            RequestJson = new JSONObject();
            RequestJson.Add("userId", userId);
        }

        public string Name { get; private set; }

        public JSONObject RequestJson { get; private set; }
    }
}
