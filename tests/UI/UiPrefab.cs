using System.Text.Json;
using UnityEngine;

namespace Tests.UI
{
    /// <summary>Instantiates a prefab given in the Resources prefab format, as the game's screens are.</summary>
    static class UiPrefab
    {
        public static GameObject Spawn(string json) =>
            Object.Instantiate(PrefabBuilder.Build(JsonDocument.Parse(json).RootElement));
    }
}
