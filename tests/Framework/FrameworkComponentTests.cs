/*
 * Checks an arena prefab built from JSON and two pooled display components. The arena's death
 * watcher must raise its private event once, only after both watched actors have died, while a pet
 * child copies its master's position each frame. A floating text must rise and go inactive, and a
 * UI timer must count down whole seconds before it too is deactivated.
 */
using Framework.Character;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Framework
{
    public class FrameworkComponentTests : EngineTest
    {
        /// <summary>
        /// Builds a child actor with 10 health; the one named pet also gets a Minion and a
        /// SyncPositionMaster whose actor and minion refs both point at the pet itself.
        /// </summary>
        static string Child(string name) => @"{""name"":""" + name + @""",""components"":[" + Body("Framework.Character.Actor", "{}", @"{""Key"":""hp"",""BaseValue"":10}",
            name == "pet" ? @",{""type"":""Framework.Character.Minion""},{""type"":""Framework.SyncPositionMaster"",""fields"":{""_actor"":{""ref"":""pet""},""_minion"":{""ref"":""pet""}}}" : "") + "]}";

        [Fact]
        public void ArenaCallsWhenAllItsActorsHaveDiedAndThePetFollowsItsMaster()
        {
            var arena = Object.Instantiate(WithSkeletons(Prefab(@"{""name"":""Arena"",""components"":[{""type"":""Framework.CheckAllActorDie"",
                ""fields"":{""_actors"":[{""ref"":""a""},{""ref"":""b""}]}}],""children"":[" + Child("a") + "," + Child("b") + "," + Child("pet") + "]}")));
            int calls = 0;
            ((UnityEvent)typeof(global::Framework.CheckAllActorDie).GetField("_onAllDie", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(arena.GetComponent<global::Framework.CheckAllActorDie>())).AddListener(() => calls++);
            Actor a = arena.transform.Find("a").GetComponent<Actor>(), b = arena.transform.Find("b").GetComponent<Actor>();
            Transform pet = arena.transform.Find("pet");
            pet.GetComponent<Minion>().Master = a;
            a.CachedTransform.position = new Vector3(2, 1, 0);
            // After one frame the pet has moved onto its master a, at (2, 1, 0).
            EngineLoop.Step();
            Assert.Equal(new Vector3(2, 1, 0), pet.position);

            a.Health.CurrentHealth = 0f;
            // Seventy frames, over a second, with only a dead: the event must not fire yet.
            EngineLoop.Step(70, 1f / 60f);
            Assert.Equal(0, calls);
            b.Health.CurrentHealth = 0f;
            EngineLoop.Step(70, 1f / 60f);
            Assert.Equal(1, calls);
        }

        static GameObject WithSkeletons(GameObject prefab)
        {
            // Only direct children get a skeleton, the pet included; deeper descendants would not.
            foreach (Transform child in prefab.transform) WithSkeleton(child.gameObject);
            return prefab;
        }

        [Fact]
        public void FloatingTextRisesAndTimerCountsDownThenBothGoBackToThePool()
        {
            var text = Prefab(@"{""name"":""Tim"",""components"":[{""type"":""Framework.FloatingTimText""}]}");
            Object.Instantiate(Prefab(@"{""name"":""Pools"",""components"":[{""type"":""Framework.Util.WarmingPool"",""fields"":{""_prePoolData"":[{""Prefab"":{""ref"":""t""},""Size"":2}]}}],
                ""children"":[{""name"":""t"",""components"":[{""type"":""Framework.FloatingTimText""}]}]}"));
            // Spawned at y = 1; half a second later it is between 2 and 3.9, and after 62 frames
            // it is inactive at exactly 4, a rise of 3.
            var floating = PoolFactory.Spawn(text, new Vector3(0, 1, 0));
            EngineLoop.Step(30, 1f / 60f);
            Assert.InRange(floating.transform.position.y, 2f, 3.9f);
            EngineLoop.Step(32, 1f / 60f);
            Assert.False(floating.activeSelf);
            Assert.Equal(4f, floating.transform.position.y, 3);

            var timer = PoolFactory.Spawn(Prefab(@"{""name"":""Timer"",""components"":[{""type"":""UnityEngine.UI.Text""},
                {""type"":""Framework.Util.UITimer"",""fields"":{""_text"":{""ref"":""""},""_duration"":2.5}}]}"), Vector3.zero);
            // A 2.5 s timer shows 3 at once and 2 after one second, so the display rounds the
            // remaining time up.
            Assert.Equal("3", timer.GetComponent<Text>().text);
            EngineLoop.Step(60, 1f / 60f);
            Assert.Equal("2", timer.GetComponent<Text>().text);
            // 151 frames in all, just over 2.5 s, and the timer has deactivated itself.
            EngineLoop.Step(91, 1f / 60f);
            Assert.False(timer.activeSelf);
        }
    }
}
