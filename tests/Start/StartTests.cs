using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Start
{
    /// <summary>The program as a player starts it: the host (play/) in its own process.</summary>
    public class StartTests : IDisposable
    {
        readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-start-" + Guid.NewGuid().ToString("N"));

        string Run()
        {
            string play = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "play", "bin", "Debug", "net10.0", "Play.dll"));
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add(play);
            info.Environment["UNITY_PERSISTENT_DATA"] = saveDir;
            info.Environment["PLAY_SECONDS"] = "1";
            using Process p = Process.Start(info);
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        [Fact]
        public void StartLoadsDataAndSaveThenReachesTheMainMenuAndASecondRunFindsTheSave()
        {
            string first = Run();
            Assert.Contains("[host] scene Loading", first);
            Assert.Contains("New game", first);
            Assert.Contains("[host] scene Main", first);
            Assert.Contains("New day: daily reward day 1 can be collected", first);
            Assert.Contains("Main menu:", first);

            string second = Run();
            Assert.Contains("Save loaded", second);
            Assert.DoesNotContain("New day", second);
            Assert.Contains("Main menu:", second);
        }

        public void Dispose()
        {
            try { Directory.Delete(saveDir, true); } catch (IOException) { }
        }
    }
}
