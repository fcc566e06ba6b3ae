using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;

namespace Tests.Online
{
    /// <summary>A fresh engine with the game-server stand-in started on a free loopback port, a new
    /// game loaded and nobody signed in.</summary>
    public abstract class OnlineTest : EngineTest
    {
        protected readonly GameServerStandIn Server;

        protected OnlineTest()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new GameServerStandIn(port, Path.Combine(AppContext.BaseDirectory, "Online", "GiftCodes.json")).Start();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", null);
            Environment.SetEnvironmentVariable("FB_INVITE_TO", null);
            GameManager.LoadGame();
            GameManager.isLogin = 0;
            GameManager.userId = GameManager.userFBId = GameManager.userGGId = GameManager.userName = string.Empty;
        }

        /// <summary>Builds a screen as its scene holds it: the component's fields refer to children of
        /// the same names; a child whose name is in <paramref name="texts"/> carries a Text. More fields
        /// and children may be given as prefab JSON.</summary>
        protected static T Screen<T>(string[] objects, string[] texts, string fields = "", string children = "") where T : Component
        {
            string refs = string.Join(",", objects.Concat(texts).Select(n => $"\"{n}\": {{\"ref\": \"{n}\"}}"));
            string kids = string.Join(",", objects.Select(n => $"{{\"name\": \"{n}\"}}")
                .Concat(texts.Select(n => $"{{\"name\": \"{n}\", \"components\": [{{\"type\": \"UnityEngine.UI.Text\"}}]}}")));
            string json = $"{{\"name\": \"{typeof(T).Name}\", \"components\": [{{\"type\": \"UnityEngine.RectTransform\"}}, "
                + $"{{\"type\": \"{typeof(T).Name}\", \"fields\": {{{refs}{fields}}}}}], \"children\": [{kids}{children}]}}";
            return UI.UiPrefab.Spawn(json).GetComponent<T>();
        }

        public override void Dispose()
        {
            Server.Dispose();
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", null);
            Environment.SetEnvironmentVariable("FB_INVITE_TO", null);
            base.Dispose();
        }
    }
}
