using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class MonsterTargetFindsTests : BattleTest
    {
        static object Field(object o, System.Type type, string name) =>
            type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

        static bool Until(System.Func<bool> condition, float limit)
        {
            for (float t = 0f; t < limit && !condition(); t += 0.02f) Run(0.02f);
            return condition();
        }

        /// <summary>Freezes the only hero (a snowman's blast) just before the frame the monster's skill
        /// begins and searches for a hero; then taps the ice to pieces.</summary>
        void FreezeAsTheSkillBegins(Tank tank, System.Func<bool> beginsNextFrame)
        {
            Assert.True(Until(beginsNextFrame, 20f));
            tank.TriggerSnowMan();
            Run(0.5f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
            for (int i = 0; i < 6; i++)
            {
                EasyTouch.Tap(tank.transform.position + new Vector3(0f, 0.8f, 0f));
                Run(0.1f);
            }
            Assert.False(tank.isSnow);
        }

        [Fact]
        public void SwampStalkerAndLeaperWhoseSkillFindsTheOnlyHeroFrozenWaitAndStrikeItOnceThawed()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            // The stalker's chase begins on the frame its 10 s skill timer passes (find 54).
            var stalker = Enemy<MonsterSwamp2>("Enemy/11", -3f, -1f);
            FreezeAsTheSkillBegins(tank, () => (float)Field(stalker, typeof(EnemyController), "curTime") + 0.02f >= 10f);
            float hp = tank.curHealth;
            Assert.True(Until(() => stalker.skeletonEnemy.AnimationName == "skill1", 5f));
            Run(0.5f);
            Assert.True(tank.curHealth < hp);
            // Its next skill, the leap behind the hero, finds the hero frozen too.
            Assert.True(Until(() => stalker.skeletonEnemy.AnimationName != "skill1", 5f));
            FreezeAsTheSkillBegins(tank, () => (float)Field(stalker, typeof(EnemyController), "curTime") + 0.02f >= 10f);
            stalker.get_hitPlayer(5000, tank, 1, false, 0f, false, 0f, false, 0);

            // The leaper's leap (every third attack) begins the frame after it has a target and no
            // walk to a random point (find 26).
            var leaper = Enemy<MonsterSwamp3>("Enemy/12", 3f, -1f);
            FreezeAsTheSkillBegins(tank, () => leaper.countAtkA % 3 == 0 && Field(leaper, typeof(EnemyController), "_target") != null
                && !(bool)Field(leaper, typeof(EnemyController), "isMove") && !(bool)Field(leaper, typeof(MonsterSwamp3), "isFind"));
            hp = tank.curHealth;
            Assert.True(Until(() => leaper.skeletonEnemy.AnimationName == "jump", 5f));
            Run(0.6f);
            Assert.True(tank.curHealth < hp);

            // Frozen as a later leap starts, the hero is dropped before the leap's keys would read it.
            Assert.True(Until(() => leaper.skeletonEnemy.AnimationName != "jump", 5f));
            Assert.True(Until(() => leaper.skeletonEnemy.AnimationName == "jump", 30f));
            tank.TriggerSnowMan();
            Run(1f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }
    }
}
