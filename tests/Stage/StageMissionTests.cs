using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Stage
{
    public class StageMissionTests : StageTest
    {
        /// <summary>
        /// Stage 1's missions show on the mission box. Won with a hero lost on the way, only the
        /// clock's is met: one star (the whole team standing meets all three, StageFlowTests).
        /// </summary>
        [Fact]
        public void AStageWonWithAHeroLostGivesTheStarsOfTheMissionsMet()
        {
            DataController.ListNewMonster.Add(0);
            Play(0, 0, 0, 1);
            Hud.OnclickAutoMode();
            Assert.Equal(new[] { "Lose no hero", "Finish with the team's health at 50% or more", "Finish the stage within 240 seconds" },
                Hud._MissionGP.GetComponent<TextMissionGamePlay>().textDesMission.Select(t => t.text));
            EngineLoop.Step();
            Heroes[1].get_hit(100000, null, isEff: true);
            RunUntil(() => Panel<SystemWinController>() != null, 120);
            EngineLoop.Step();
            Assert.Equal(new[] { 0, 0, 1 }, Hud.isFinishMission);
            Assert.Equal(1, Panel<SystemWinController>().star);
            Assert.Equal(1, (int)GameManager.key_starEasy[0]);
        }

        /// <summary>
        /// The mission button pauses the battle under the panel; usable again, it closes the panel
        /// and the clock runs; a third press opens it again.
        /// </summary>
        [Fact]
        public void TheMissionPanelOpensAndClosesWithItsButton()
        {
            Play(0, 0, 0);
            var panel = Hud._MissionGP.GetComponent<UIMissionChallenge>();
            PressMission();
            Assert.True(panel.isOpen);
            Assert.Equal(0, Time.timeScale);

            PressMission();
            float clock = Hud.curTimeBattle;
            EngineLoop.Step(10, 0.1f);
            Assert.False(panel.isOpen);
            Assert.True(Hud.curTimeBattle < clock);
            PressMission();
            Assert.True(panel.isOpen);
            Assert.Equal(0, Time.timeScale);
        }

        void PressMission()
        {
            Assert.True(Hud.BtnMission.interactable);
            Hud.OnclickShowMission();
        }
    }
}
