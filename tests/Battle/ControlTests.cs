/*
 * These tests drive one sword hero only through its input methods. They check that walking moves
 * and faces it, that a second attack press chains the combo, and that a blink carries it forward.
 * They also check that a second skill 1 inside the cooldown adds no UseSkill event.
 */
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class ControlTests : BattleTest
    {
        [Fact]
        public void PlayerMovesChainsTheComboBlinksAndCastsOncePerCooldown()
        {
            Listen("UseSkill");
            var sword = Hero<SwordHero>(0, 0f, -1f, ai: false);
            Run(0.1f);
            sword.OnMoveJoy(new Vector2(1f, 0f));
            Run(0.5f);
            Assert.True(sword.isright);
            Assert.Equal("run", sword.skeletonPlayer.AnimationName);
            // Half a second of walking ends near x = 1, so the 0.9 to 1.1 range pins the run speed
            // at about 2 units a second.
            Assert.InRange(sword.transform.position.x, 0.9f, 1.1f);
            sword.OnStopPlayer();
            Assert.Equal("idle", sword.skeletonPlayer.AnimationName);
            // Pressing attack again after attack1's "chuyen" key chains attack2.
            sword.OnclickAttack();
            Assert.Equal("attack1", sword.skeletonPlayer.AnimationName);
            Run(0.4f);
            sword.OnclickAttack();
            Assert.Equal("attack2", sword.skeletonPlayer.AnimationName);
            Run(1f);
            float x = sword.transform.position.x;
            sword.OnclickBlink();
            Run(1f);
            // The hero still faces right after the walk, so the blink takes it 3 units further
            // right.
            Assert.InRange(sword.transform.position.x, x + 2.9f, x + 3.1f);
            sword.UseSkill1();
            Run(5f);
            sword.UseSkill1();
            // The second UseSkill1 comes 5 s after the first and is refused, so only the first
            // cast is counted.
            Assert.Single(Events);
            Assert.True(sword.coolingSkill1);
        }
    }
}
