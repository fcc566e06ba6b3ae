using Framework.Character;
using LanrarixGames.EventSystem;
using UnityEngine;
using Xunit;
using static Tests.Framework.ActorParts;

namespace Tests.Framework
{
    public class ActorLifeTests : EngineTest
    {
        // A bandit that lives 1 s, then leaves the arena (GetOutState) at speed 5, dies off screen
        // and returns to its pool; pooled respawns reset it, attributes included.
        static readonly string Bandit = @"{""name"":""Bandit"",""components"":[" + Body("Framework.Character.LifeTimeActor",
            @"{""_teamId"":2,""_lifeTime"":1,""_endLifeTimeState"":{""_classRef"":""Framework.Character.GetOutState""}}",
            @"{""Key"":""hp"",""BaseValue"":100},{""Key"":""speed"",""BaseValue"":5}",
            @",{""type"":""Framework.Attributes.ActorAttributeUpdater""},{""type"":""Framework.Character.ActorPooling""}") + "]}";

        [Fact]
        public void LifeTimeActorWalksOutDiesDespawnsAndComesBackReset()
        {
            GameObject prefab = WithSkeleton(Prefab(Bandit));
            var actor = PoolFactory.Spawn<LifeTimeActor>(prefab, new Vector3(1, 0, 0));
            int ended = 0, dead = 0;
            System.Action<int, Actor> onEnd = (id, a) => ended = id;
            System.Action<int> onDead = id => dead = id;
            Messenger.AddListener("endlifetime", onEnd);
            Messenger.AddListener("endieanim", onDead);

            EngineLoop.Step(62, 1f / 60f);
            Assert.Equal(actor.gameObject.GetInstanceID(), ended);
            Assert.True(actor.IsCurrentState(typeof(GetOutState)));
            Assert.True(actor.SkillEngine.IsLocked);
            Assert.True(actor.AnimationEngine.IsPlaying("run"));

            // From x = 1 the nearer way out is past the right bound (5 + 3): 7 units in 1.4 s.
            EngineLoop.Step(60, 1f / 60f);
            Assert.False(actor.Die);
            Assert.True(actor.CachedTransform.position.x > 5f);
            EngineLoop.Step(30, 1f / 60f);
            Assert.True(actor.Die);
            Assert.Equal(8f, actor.CachedTransform.position.x, 3);
            Assert.True(actor.AnimationEngine.IsPlaying("die"));
            Assert.False(actor.SkillEngine.IsLocked);
            EngineLoop.Step(61, 1f / 60f);
            Messenger.RemoveListener("endlifetime", onEnd);
            Messenger.RemoveListener("endieanim", onDead);
            Assert.Equal(actor.gameObject.GetInstanceID(), dead);
            Assert.False(actor.gameObject.activeSelf);

            // A master slowed it in its last life; the pool hands it back reset.
            actor.Attribute.SetBaseValue("speed", 1f);
            var again = PoolFactory.Spawn<LifeTimeActor>(prefab, Vector3.zero);
            Assert.Same(actor, again);
            Assert.False(again.Die);
            Assert.Equal(100f, again.Health.CurrentHealth);
            Assert.Equal(5f, again.MovementEngine.Speed);
            EngineLoop.Step(30, 1f / 60f);
            Assert.False(again.IsCurrentState(typeof(GetOutState)));
        }

        [Fact]
        public void RebirthStateWalksToThePointThenWaitsUntouchable()
        {
            var actor = Object.Instantiate(WithSkeleton(Prefab(@"{""name"":""Minion"",""components"":[" + Body("Framework.Character.Actor", "{}",
                @"{""Key"":""hp"",""BaseValue"":50},{""Key"":""speed"",""BaseValue"":2}",
                @",{""type"":""UnityEngine.BoxCollider2D""},{""type"":""Framework.Character.ActorRebirthState"",""fields"":{""_minDist"":0.01}}") + "]}"))).GetComponent<Actor>();
            actor.ChangeState<ActorRebirthState>();
            var rebirth = actor.GetState<ActorRebirthState>();
            rebirth.RebirthPosition = new Vector3(-2, 0, 0);

            EngineLoop.Step(30, 1f / 60f);
            Assert.False(rebirth.ReachTarget);
            Assert.True(actor.AnimationEngine.IsPlaying("run"));
            Assert.Equal(-1f, actor.MovementEngine.DirectionSign);
            EngineLoop.Step(40, 1f / 60f);
            Assert.True(rebirth.ReachTarget);
            Assert.True(actor.AnimationEngine.IsPlaying("victory"));
            Messenger.Broadcast("hchange", actor.gameObject.GetInstanceID(), -50f);
            Assert.Equal(50f, actor.Health.CurrentHealth);
            Assert.False(actor.GetComponent<BoxCollider2D>().enabled);

            actor.BackToDefaultState();
            Assert.False(actor.Health.Invincible);
            Assert.True(actor.GetComponent<BoxCollider2D>().enabled);
        }
    }
}
