using System.Text.Json;
using Framework.Character;
using Spine.Unity;
using UnityEngine;

namespace Tests.Framework
{
    /// <summary>What the actor tests build from: prefab JSON, a skeleton, and a skill engine in place of the real one.</summary>
    static class ActorParts
    {
        public static GameObject Prefab(string json) => PrefabBuilder.Build(JsonDocument.Parse(json).RootElement);

        /// <summary>A prefab whose SkeletonAnimation plays a skeleton with idle, run, die (1 s) and victory clips.</summary>
        public static GameObject WithSkeleton(GameObject prefab)
        {
            var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            asset.skeletonJSON = new TextAsset(@"{""bones"":[""root""],""animations"":{""idle"":{""duration"":1},""run"":{""duration"":0.5},""die"":{""duration"":1},""victory"":{""duration"":1}}}");
            prefab.GetComponentInChildren<SkeletonAnimation>().skeletonDataAsset = asset;
            return prefab;
        }

        /// <summary>
        /// An actor's body, as its prefab lists the parts (attributes first, the actor after the
        /// parts it initialises, its extras after it): extra components go in at the end.
        /// </summary>
        public static string Body(string actorType, string actorFields, string attributes, string extra = "") =>
            @"{""type"":""Framework.Attributes.AttributeGroup"",""fields"":{""_attributes"":[" + attributes + @"]}},
              {""type"":""Framework.Character.Health""},
              {""type"":""Spine.Unity.SkeletonAnimation""},
              {""type"":""Framework.Character.SpineAnimationEngine""},
              {""type"":""Framework.Character.BaseMovementEngine"",""fields"":{""_usingObstacleDetection"":false,
                  ""_movementBound"":{""XLow"":-5,""XHigh"":5,""YLow"":-5,""YHigh"":5}}},
              {""type"":""Framework.Skill.SkillEngine""},
              {""type"":""Framework.Character.BasePlayerInput""},
              {""type"":""" + actorType + @""",""fields"":" + actorFields + "}" + extra;
    }
}
