using System.IO;
using Calnorex.Commons.Utils.IO;
using Calnorex.Commons.Utils.Json;

namespace Calnorex.Game.Models.Armies
{
    /// <summary>
    /// The army as the messages to the server carry it.
    /// </summary>
    public partial class UserArmy
    {
        /// <summary>The units' codes, in order, as the server reads the army.</summary>
        public JSONArray GetJSON()
        {
            return JSONHelper.GetJSON(this);
        }

        public void Write(BinaryWriter writer)
        {
            IOHelper.Write(this, writer);
        }
    }
}
