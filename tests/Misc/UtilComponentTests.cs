/*
 * Spawns single game components from JSON prefab descriptions and steps the engine loop to check
 * what they do. RotateAxis turns its object by speed times scaled time, and SetActiveDebugLog
 * changes the screen sleep setting when it starts.
 */
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Tests.Misc
{
    public class UtilComponentTests : EngineTest
    {
        // The prefab names its script by type; naming it through typeof also loads the game assembly.
        static GameObject Spawn(System.Type script, string fields) => Object.Instantiate(PrefabBuilder.Build(JsonDocument.Parse(
            "{\"name\": \"" + script.Name + "\", \"components\": [{\"type\": \"" + script.FullName + "\", \"fields\": " + fields + "}]}").RootElement));

        [Fact]
        public void RotateAxisTurnsAtItsSpeedAroundItsAxis()
        {
            GameObject saw = Spawn(typeof(global::Framework.Util.RotateAxis), "{\"_axis\": {\"x\": 0, \"y\": 0, \"z\": 1}, \"_speed\": 90}");
            // 30 frames of 1/60 s is 0.5 s, and 0.5 × 90 gives 45 degrees about z.
            EngineLoop.Step(30, 1f / 60f);
            Assert.Equal(45f, saw.transform.localEulerAngles.z, 2);
            // With the time scale at 0, another 30 frames add nothing, so the turn follows scaled
            // time.
            Time.timeScale = 0f;
            EngineLoop.Step(30, 1f / 60f);
            Assert.Equal(45f, saw.transform.localEulerAngles.z, 2);
        }

        [Fact]
        public void SetActiveDebugLogKeepsTheScreenAwake()
        {
            // This is set to the system value first, so the assertion shows the component changed
            // it even with _active false.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Spawn(typeof(global::Framework.Util.SetActiveDebugLog), "{\"_active\": false}");
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        }
    }
}
