using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class HeroHitTests : BattleTest
    {
        [Fact]
        public void ArmourAndStatusesHoldTheHeroAndTheLastDeathLosesTheStage()
        {
            Hud.ImageAutoMode = new GameObject("Auto").AddComponent<UnityEngine.UI.Image>();
            Hud.btnSetting = new GameObject("Setting");
            Hud.BtnMission = new GameObject("Mission").AddComponent<UnityEngine.UI.Button>();
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            var enemy = Enemy<MonsterLight1>("Enemy/0", 5f, -1f);
            Run(0.1f);
            // 700 health, armour 20: a melee 100 becomes 100 * 100 / (100 + 4) = 96.
            Assert.Equal(700f, tank.hpMax);
            tank.get_hit(100, enemy.gameObject, false, 0, false, true, false, false);
            Assert.Equal(604f, tank.curHealth);
            // Stunned, the hero neither attacks nor moves; the stun wears off.
            tank.Sock(1f);
            tank.OnclickAttack();
            tank.OnMoveJoy(Vector2.right);
            Assert.False(tank.isAttacking);
            Assert.Equal(Vector2.zero, tank.rigi.velocity);
            // Poison takes 20% of max health over 2 s: 70 a second.
            tank.Poison(2f, 20);
            Run(2.1f);
            Assert.False(tank.isSock);
            Assert.Equal(464f, tank.curHealth);
            tank.get_hit(5000, enemy.gameObject, false, 1, true, true, true, false);
            Assert.True(tank.isDeath);
            Assert.Empty(GameManager.AllHeroes);
            Assert.True(GameManager.isLose);
            // The lose panel comes from the started HUD's coroutine (the stage's part), not here.
            Log.RemoveAll(l => l.Contains("Coroutine couldn't be started"));
            Run(1f);
            Assert.True(tank == null);
            Assert.Equal("victory", enemy.skeletonEnemy.AnimationName);
        }
    }
}
