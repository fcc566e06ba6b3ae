// Stand-in for the Spine runtime's skeleton data and pose (Spine.SkeletonData, Skeleton, Bone) and the
// Unity asset naming the data file (Spine.Unity.SkeletonDataAsset). The data file is plain JSON under
// Resources: {"bones": ["root"], "animations": {"move": {"duration": 1.0, "events": [{"name": "hit", "time": 0.3}]}}}.
// Events of the same name share one EventData, the instance FindEvent returns.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        readonly Dictionary<string, EventData> events = new Dictionary<string, EventData>();
        internal readonly List<string> bones = new List<string>();

        internal static SkeletonData FromJson(string json)
        {
            var data = new SkeletonData();
            using JsonDocument doc = JsonDocument.Parse(json);
            JsonElement root = doc.RootElement;
            if (root.TryGetProperty("bones", out JsonElement bones))
                data.bones.AddRange(bones.EnumerateArray().Select(b => b.GetString()));
            if (root.TryGetProperty("animations", out JsonElement anims))
                foreach (JsonProperty clip in anims.EnumerateObject())
                {
                    var keys = new List<Event>();
                    if (clip.Value.TryGetProperty("events", out JsonElement ev))
                        foreach (JsonElement k in ev.EnumerateArray())
                        {
                            string name = k.GetProperty("name").GetString();
                            if (!data.events.TryGetValue(name, out EventData ed)) data.events[name] = ed = new EventData { name = name };
                            keys.Add(new Event { data = ed, time = k.TryGetProperty("time", out JsonElement t) ? t.GetSingle() : 0f });
                        }
                    data.animations[clip.Name] = new Animation
                    {
                        name = clip.Name,
                        duration = clip.Value.TryGetProperty("duration", out JsonElement d) ? d.GetSingle() : 0f,
                        events = keys.OrderBy(k => k.time).ToArray(),
                    };
                }
            return data;
        }

        public IEnumerable<Animation> Animations => animations.Values;

        public Animation FindAnimation(string animationName) => animations.TryGetValue(animationName, out Animation a) ? a : null;

        public EventData FindEvent(string eventDataName) => events.TryGetValue(eventDataName, out EventData e) ? e : null;
    }

    /// <summary>The pose state the game sets: flip and tint colour (nothing is drawn here).</summary>
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones;
        public bool flipX, flipY;
        public float r = 1f, g = 1f, b = 1f, a = 1f;

        public Skeleton(SkeletonData data)
        {
            bones = data.bones.ToDictionary(n => n, n => new Bone { name = n });
        }

        public bool FlipX { get => flipX; set => flipX = value; }

        public bool FlipY { get => flipY; set => flipY = value; }

        /// <summary>Puts bones and slots back to the setup pose; this stand-in keeps no bone pose.</summary>
        public void SetToSetupPose() { }

        public float A { get => a; set => a = value; }

        public Bone FindBone(string boneName) => bones.TryGetValue(boneName, out Bone bone) ? bone : null;
    }

    public class Bone
    {
        public string name;
    }
}

namespace Spine.Unity
{
    /// <summary>Names the skeleton's data file (a TextAsset under Resources); the data is read once.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        SkeletonData data;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (data == null && skeletonJSON != null) data = SkeletonData.FromJson(skeletonJSON.text);
            else if (data == null && !quiet) Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name);
            return data;
        }
    }
}
