using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests.Start
{
    /// <summary>The program as a player starts it: the host (play/) in its own process.</summary>
    public class StartTests : IDisposable
    {
        readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));

        string Run(string scene = null)
        {
            string play = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "play", "bin", "Debug", "net10.0", "Play.dll"));
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add(play);
            if (scene != null) info.ArgumentList.Add(scene);
            info.Environment["UNITY_PERSISTENT_DATA"] = saveDir;
            info.Environment["PLAY_SECONDS"] = "1";
            using Process p = Process.Start(info);
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        /// <summary>
        /// A new game goes from Loading to the tutorial battle (GamePlay, which the host leaves
        /// empty). A player past it (the save of a new game, started at the menu, at tutorial step
        /// 1) goes from Loading to the main menu, and the save keeps the day's reward.
        /// </summary>
        [Fact]
        public void ANewGameStartsAtTheTutorialBattleAndAPlayerPastItReachesTheMainMenuWithTheSave()
        {
            string first = Run();
            Assert.Contains("[host] scene Loading", first);
            Assert.Contains("New game", first);
            Assert.Contains("[host] scene GamePlay", first);

            string menu = Run("Main");
            Assert.Contains("New day: daily reward day 1 can be collected", menu);
            string prefs = Path.Combine(saveDir, "PlayerPrefs.json");
            var save = JsonNode.Parse(File.ReadAllText(prefs));
            var user = JsonNode.Parse((string)save["UserStandard"]);
            user["Tutorial"] = 1;
            save["UserStandard"] = user.ToJsonString();
            File.WriteAllText(prefs, save.ToJsonString());

            string second = Run();
            Assert.Contains("Save loaded", second);
            Assert.Contains("[host] scene Main", second);
            Assert.DoesNotContain("New day", second);
            Assert.Contains("Main menu:", second);
        }

        public void Dispose()
        {
            try { Directory.Delete(saveDir, true); } catch (IOException) { }
        }
    }
}
