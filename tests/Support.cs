/*
 * Gives each engine test a clean start: the constructor clears the engine loop, seeds the random
 * generator, points the persistent and streaming data folders at a per-test temp directory, unsets
 * the server URL and starts capturing the log. Dispose undoes the log hook, clears the engine
 * again and deletes the folder. Parallel runs are turned off because the engine loop and the
 * environment variables are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh engine for each test: no objects, time at zero, the log captured, a temp data folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        protected readonly string TempDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            EngineLoop.Clear(true);
            UnityEngine.Random.InitState(12345);
            Directory.CreateDirectory(TempDir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(TempDir, "persistent"));
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS", Path.Combine(TempDir, "streaming"));
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Directory.CreateDirectory(Application.streamingAssetsPath);
            Application.logMessageReceived += OnLog;
        }

        /// <summary>
        /// Plain logs are stored as they are; other types get a prefix, for example "Error: text".
        /// </summary>
        void OnLog(string text, string stack, LogType type) => Log.Add(type == LogType.Log ? text : type + ": " + text);

        /// <summary>Steps frames until the condition holds (real time passes too, for network replies).</summary>
        protected static void StepUntil(Func<bool> condition, int maxMilliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The limit is measured in real time, not in game time, and it fails the test with
                // "timed out".
                Assert.True(watch.ElapsedMilliseconds < maxMilliseconds, "timed out");
                EngineLoop.Step();
                // The short sleep gives background replies time to arrive between frames.
                Thread.Sleep(2);
            }
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            EngineLoop.Clear(true);
            // An IOException while deleting the folder is ignored, so it does not fail the test.
            try { Directory.Delete(TempDir, true); } catch (IOException) { }
        }
    }
}
