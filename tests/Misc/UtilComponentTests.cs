using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Tests.Misc
{
    public class UtilComponentTests : EngineTest
    {
        static GameObject Spawn(string prefabJson) =>
            Object.Instantiate(PrefabBuilder.Build(JsonDocument.Parse(prefabJson).RootElement));

        [Fact]
        public void RotateAxisTurnsAtItsSpeedAroundItsAxis()
        {
            GameObject saw = Spawn("{\"name\": \"Saw\", \"components\": [{\"type\": \"Framework.Util.RotateAxis\", \"fields\": {\"_axis\": {\"x\": 0, \"y\": 0, \"z\": 1}, \"_speed\": 90}}]}");
            EngineLoop.Step(30, 1f / 60f);
            Assert.Equal(45f, saw.transform.localEulerAngles.z, 2);
            Time.timeScale = 0f;
            EngineLoop.Step(30, 1f / 60f);
            Assert.Equal(45f, saw.transform.localEulerAngles.z, 2);
        }

        [Fact]
        public void SetActiveDebugLogKeepsTheScreenAwake()
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Spawn("{\"name\": \"Debug\", \"components\": [{\"type\": \"Framework.Util.SetActiveDebugLog\", \"fields\": {\"_active\": false}}]}");
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        }
    }
}
