using System.Linq;
using Tests.Stage;
using UnityEngine;
using Xunit;

namespace Tests.Battle
{
    public class HeroFindsTests : BattleTest
    {
        /// <summary>The assassin's skill 3 against a lone enemy: its one jump is also its last, so the shield drops.</summary>
        [Fact]
        public void AssassinsSkill3AgainstOneEnemyDropsItsShield()
        {
            var assassin = Hero<Assassin>(3, 0f, -1f, ai: false);
            Enemy<MonsterLight1>("Enemy/0", 3f, -1f);
            Run(0.1f);
            assassin.UseSkill3();
            Run(1f);
            Assert.False(assassin.isSkill3);
            Assert.False(assassin.isShield);
        }

        /// <summary>With the second of two enemies marked, skill 3's first jump lands on the marked one.</summary>
        [Fact]
        public void AssassinsSkill3JumpsFirstToTheMarkedEnemy()
        {
            var assassin = Hero<Assassin>(3, -4f, -1f, ai: false);
            Enemy<MonsterLight1>("Enemy/0", 1f, -1f);
            var marked = Enemy<MonsterLight1>("Enemy/0", 4f, -2f);
            Run(0.1f);
            marked.AssassinMark();
            assassin.UseSkill3();
            for (int i = 0; i < 50 && assassin.transform.position.x == -4f; i++) EngineLoop.Step(1, 0.01f);
            Assert.Equal(marked.transform.position.x, assassin.transform.position.x, 3);
            Assert.Equal(marked.transform.position.y, assassin.transform.position.y, 3);
        }

        /// <summary>
        /// Skill 3 is cast while a killed enemy is still falling, with the third enemy marked: the
        /// fallen one leaves the field mid-chain and the last jump still lands on the marked one.
        /// </summary>
        [Fact]
        public void AssassinsSkill3EndsOnTheMarkedEnemyWhileAKilledOneLeaves()
        {
            var assassin = Hero<Assassin>(3, -4f, -1f, ai: false);
            var fallen = Enemy<MonsterLight1>("Enemy/0", 0f, -1f);
            Enemy<MonsterLight1>("Enemy/0", 1f, -2f);
            var marked = Enemy<MonsterLight1>("Enemy/0", 4f, -2f);
            Run(0.1f);
            marked.AssassinMark();
            fallen.get_hitPlayer(5000, assassin, 1, false, 0f, false, 0f, false, 0);
            Run(0.3f);
            assassin.UseSkill3();
            Run(1.5f);
            Assert.True(fallen == null);
            Assert.Equal(marked.transform.position.x, assassin.transform.position.x, 3);
        }

        /// <summary>A raging tank blinks (its rage blink clip) 3 units ahead, as it does calm.</summary>
        [Fact]
        public void RagingTankBlinksAhead()
        {
            var tank = Hero<Tank>(2, 0f, -1f, ai: false);
            Run(0.1f);
            tank.UseSkill3();
            Run(1f);
            Assert.True(tank.isCrazy);
            tank.OnclickBlink();
            Assert.Equal("blinkagry", tank.skeletonPlayer.AnimationName);
            Run(1f);
            Assert.InRange(tank.transform.position.x, -3.1f, -2.9f);
        }

        /// <summary>
        /// The helper ghost's target is killed just before the ghost's strike lands (0.26 s into its
        /// 0.3 s wind-up): the strike hits nothing.
        /// </summary>
        [Fact]
        public void WhiteGhostsStrikeOnATargetKilledMeanwhileHitsNothing()
        {
            var sword = Hero<SwordHero>(0, -5f, -3f, ai: false);
            var enemy = Enemy<MonsterLight1>("Enemy/0", 0f, -1f);
            var helper = ((GameObject)Object.Instantiate(Resources.Load("WhiteGhost/1"))).GetComponent<WhiteGhost>();
            for (int i = 0; i < 1000 && helper.skeletonGhost.AnimationName != "attack"; i++) EngineLoop.Step(1, 0.02f);
            EngineLoop.Step(13, 0.02f);
            enemy.get_hitPlayer(5000, sword, 1, false, 0f, false, 0f, false, 0);
            Run(0.5f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }

        /// <summary>Behind the tree boss's shield the helper ghost goes for one of its cots: its strikes hit no enemy.</summary>
        [Fact]
        public void WhiteGhostsStrikeOnATreeBossCotHitsNothing()
        {
            HudCanLose();
            var tank = Hero<Tank>(2, -2f, -1f, ai: false);
            Enemy<BossTree>("Enemy/27", 2f, -1f);
            Run(1f);
            var helper = ((GameObject)Object.Instantiate(Resources.Load("WhiteGhost/1"))).GetComponent<WhiteGhost>();
            for (int i = 0; i < 1000 && helper.skeletonGhost.AnimationName != "attack"; i++) EngineLoop.Step(1, 0.02f);
            Run(0.5f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }
    }

    public class HeroFindsStageTests : StageTest
    {
        static void Learn(int id)
        {
            for (int i = 0; i < 3; i++) DataController.GetHeroByID(id).lvlSk[i] = 1;
        }

        /// <summary>
        /// The assassin (slot 1) opens its skill 2 window while the controlled sword (slot 0) has its
        /// skill 2 ready: the sword's skill 2 stays ready.
        /// </summary>
        [Fact]
        public void AssassinsSkill2WindowLeavesTheOtherHeroesSkill2Ready()
        {
            Learn(0);
            Learn(3);
            Play(0, 0, 0, 3);
            var assassin = (Assassin)Heroes[1];
            assassin.UseSkill2();
            Assert.True(assassin.isSkill2);
            EngineLoop.Step(2, 0.02f);
            Assert.False(Heroes[0].coolingSkill2);
            Assert.True(Hud.iconSkills[1].GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.False(Hud.clipCoolDown[1].gameObject.activeSelf);
        }

        /// <summary>
        /// The assassin leads (slot 0); its skill 2 window ends on a kill, and next on its 7 s timer:
        /// each time its own cooldown row (none) follows, not the sword's (slot 0's id).
        /// </summary>
        [Fact]
        public void AssassinsSkill2WindowEndsIntoItsOwnCooldown()
        {
            Learn(3);
            Play(0, 0, 3);
            DataController.ListNewMonster.AddRange(Enumerable.Range(0, 5));
            var assassin = (Assassin)Heroes[0];
            RunUntil(() => GameManager.AllEnemies.Count > 0, 10);
            Hud.UseSkill(1);
            Assert.True(assassin.isSkill2);
            RunUntil(() => false, 0.5f);
            GameManager.AllEnemies[0].GetComponent<EnemyController>().get_hitPlayer(5000, assassin, 0, false, 0f, false, 0f, false, 0);
            RunUntil(() => false, 0.1f);
            Assert.False(assassin.coolingSkill2);

            Hud.UseSkill(1);
            Assert.True(assassin.isSkill2);
            RunUntil(() => false, 6.5f);
            Assert.True(assassin.coolingSkill2);
            RunUntil(() => false, 1f);
            Assert.False(assassin.coolingSkill2);
        }

        /// <summary>Stage 1 on hard with challenge 9: the heroes fight without their talents.</summary>
        [Fact]
        public void TheNoTalentChallengeTakesTheTalentsAway()
        {
            int talent = GameManager.levelTalentDef[0];
            GameManager.levelTalentDef[0] = 3;
            GameManager.key_stageHard = 0;
            GameManager.idChallenge[0][0] = 9;
            try
            {
                Play(0, 1, 0);
                EngineLoop.Step();
                Assert.Equal(0, (int)GameManager.levelTalentDefFake[0]);
                // The level-1 sword's 500 health, without the 150 of the health talent at level 3.
                Assert.Equal(500f, Heroes[0].hpMax);
            }
            finally
            {
                GameManager.levelTalentDef[0] = talent;
                GameManager.idChallenge[0][0] = 0;
            }
        }

        /// <summary>
        /// The witch casts her fire aura twice while her fire unit stands: the unit keeps one aura,
        /// the first one's effect goes.
        /// </summary>
        [Fact]
        public void TheWitchsAndFireUnitsSecondAuraReplacesTheFirst()
        {
            Learn(4);
            Play(0, 0, 4);
            DataController.ListNewMonster.AddRange(Enumerable.Range(0, 5));
            RunUntil(() => GameManager.AllEnemies.Count > 0, 10);
            Hud.UseSkill(2);
            RunUntil(() => Object.FindObjectOfType<Unit1>() != null, 2);
            Unit1 unit = Object.FindObjectOfType<Unit1>();
            RunUntil(() => Heroes[0].isSkill3 == false, 2);
            Hud.UseSkill(1);
            RunUntil(() => Auras(unit).Length > 0, 2);
            Transform firstAura = Auras(unit)[0];
            RunUntil(() => false, 1f);
            Assert.False(Heroes[0].coolingSkill2);
            Hud.UseSkill(1);
            RunUntil(() => false, 0.8f);
            Assert.Single(Auras(unit));
            Assert.True(firstAura == null);
            Assert.Single(Auras(Heroes[0]));
        }

        static Transform[] Auras(Component unit) =>
            Enumerable.Range(0, unit.transform.childCount).Select(i => unit.transform.GetChild(i)).Where(c => c.name.StartsWith("FireArmor")).ToArray();
    }
}
