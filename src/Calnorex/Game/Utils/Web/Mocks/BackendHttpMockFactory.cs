using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils;
using Calnorex.Commons.Utils.Json;
using Calnorex.Commons.Utils.Web.Mocks;

namespace Calnorex.Game.Utils.Web.Mocks
{
    /// <summary>
    /// The game's offline server: answers each message of a request to the game's backend by the
    /// name of its remote command, from the starting world. Init gets the starting world (with its
    /// versioning), GetConfig the versioning, the arena's opponent and ranking the world's, GetNotices
    /// the world's notices, and every other command the plainest success, an answer with empty data.
    /// </summary>
    public class BackendHttpMockFactory : HttpMockFactory
    {
        /// <summary>
        /// The starting world, as Init answers it, under Resources.
        /// </summary>
        public const string WorldPath = "Data/world";

        private readonly Dictionary<string, Func<JSONObject, JSONObject>> answers = new Dictionary<string, Func<JSONObject, JSONObject>>();

        /// <summary>
        /// Which of the starting world's arena opponents is the player's now: a change of opponent
        /// gives the next one.
        /// </summary>
        private int opponent;

        public BackendHttpMockFactory()
        {
            answers["com.calnorex.game.flex.command.InitRemoteCommand"] = message =>
            {
                // The starting world's user is made now, as the server makes a new user.
                JSONObject world = LoadWorld();
                world.GetObject("user").Add("createdOn", DateTimeHelper.GetTimestamp(DateTimeHelper.ExecutionTime()));
                return world;
            };
            answers["com.calnorex.game.flex.command.config.GetConfigCommand"] = message =>
            {
                JSONObject data = new JSONObject();
                data.Add("versioning", LoadWorld().GetObject("versioning"));
                return data;
            };
            answers["com.calnorex.game.flex.command.multiplayer.GetOpponentRemoteCommand"] = message =>
            {
                JSONArray opponents = LoadWorld().GetObject("arena").GetArray("opponents");
                JSONObject found = opponents[opponent % opponents.Length].Obj;
                // The wheel's winning slot is drawn among its slots.
                JSONArray slots = found.GetArray("wheelSlots");
                found.Add("winnerSlot", slots[UnityEngine.Random.Range(0, slots.Length)]);
                JSONObject data = new JSONObject();
                data.Add("opponentDto", found);
                return data;
            };
            answers["com.calnorex.game.flex.command.multiplayer.ChangeOpponentRemoteCommand"] = message =>
            {
                opponent++;
                return new JSONObject();
            };
            answers["com.calnorex.game.flex.command.multiplayer.GetMultiplayerRankingRemoteCommand"] = message => LoadWorld().GetObject("arena").GetObject("ranking");

            // The starting world's notices; a notice read keeps its flags for the run, as the
            // server keeps them (processed, and accepted when its rewards were claimed).
            answers["com.calnorex.game.flex.command.notice.GetNoticesRemoteCommand"] = message =>
            {
                JSONObject data = new JSONObject();
                data.Add("notices", Notices);
                return data;
            };
            answers["com.calnorex.game.flex.command.notice.ReadNoticeRemoteCommand"] = message =>
            {
                JSONObject body = message.GetObject("body");
                foreach (JSONValue notice in Notices)
                {
                    if (notice.Obj.GetLong("id") == body.GetLong("notice"))
                    {
                        notice.Obj.Add("flags", notice.Obj.GetLong("flags") | 1L | (body.GetBoolean("accepted") ? 2L : 0L));
                    }
                }
                return new JSONObject();
            };
        }

        private JSONArray notices;

        private JSONArray Notices
        {
            get { return notices ?? (notices = LoadWorld().GetArray("notices")); }
        }

        /// <summary>
        /// A new copy of the starting world.
        /// </summary>
        public static JSONObject LoadWorld()
        {
            return JSONObject.Parse(Resources.Load<TextAsset>(WorldPath).text);
        }

        /// <summary>
        /// The request's field "request" holds {"messages": [...]}; each message names its remote
        /// command under "class". A form without it (a support ticket) gets the plainest success.
        /// </summary>
        protected override string Answer(string url, Dictionary<string, string> form)
        {
            if (!form.ContainsKey("request"))
            {
                return "{\"data\": {}}";
            }
            JSONArray responses = new JSONArray();
            foreach (JSONValue message in JSONObject.Parse(form["request"]).GetArray("messages"))
            {
                Func<JSONObject, JSONObject> answer;
                JSONObject response = new JSONObject();
                response.Add("data", answers.TryGetValue(message.Obj.GetString("class"), out answer) ? answer(message.Obj) : new JSONObject());
                responses.Add(response);
            }
            JSONObject json = new JSONObject();
            json.Add("responses", responses);
            return json.ToString();
        }
    }
}
