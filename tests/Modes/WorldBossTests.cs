/*
 * Checks the world boss lobby built by WorldBoss from the Season JSON. After one engine step it
 * must show the season countdown and progress, each boss's health, gray image or hidden bar, the
 * boss days and selection marker, and the hero locks. The hero picker and rank rewards open under
 * pointParent. Starting the fight spends a key, records mission 12 and passes through the Loading
 * scene into WorldBoss.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    public class WorldBossTests : LobbyTest
    {
        /// <summary>
        /// Three bosses at 0, 500 and 1000 of 1000 HP: the first is drawn with the gray material,
        /// the second reads 50%, and the third's health bar object is hidden.
        /// </summary>
        const string Season = @"{""dataBoss"":[{""currentHP"":0,""maxHP"":1000},{""currentHP"":500,""maxHP"":1000},{""currentHP"":1000,""maxHP"":1000}]}";

        [Fact]
        public void TuesdaysBossShowsItsHealthAndAGuardianAndAKeyTakeTheFightThroughLoading()
        {
            // One key for boss 1; OnclickStart must spend it, leaving 0.
            GameManager.key_worldBoss[1] = 1;
            WorldBossController lobby = WorldBoss(2, Season);
            EngineLoop.Step();

            Assert.Equal("Season ends in 2d 2h 0m", lobby._timeEndSeason.text);
            // 2d 2h is 2 × 1440 + 120 = 3000 minutes left of a 10080-minute week, so the bar is
            // filled to 3000 / 10080.
            Assert.Equal(3000f / 10080f, lobby._progressSeason.fillAmount, 4);
            Assert.Equal(1, (int)GameManager.idDay);
            Assert.Equal(1, (int)GameManager.idWorldBoss);
            Assert.Equal("50%", lobby.healthPercent[1].text);
            Assert.Equal(0.5f, lobby.healthBars[1].fillAmount);
            Assert.Same(lobby._Gray, lobby.ImageBoss[0].material);
            Assert.False(lobby.healthBarObjects[2].activeSelf);
            Assert.Equal("Tuesday, Friday, Sunday", lobby.textBoss[1].text);
            Assert.Same(lobby.posBoss[1], lobby.selectBoss.parent);
            // The lock overlay is active over heroes 0 and 2 only.
            Assert.Equal(new[] { true, false, true }, Array.ConvertAll(lobby._pickHero.lockHero, l => l.activeSelf));

            lobby.OnclickModify();
            lobby.pointParent.GetComponentInChildren<SystemHeroController>().OnclickPickHero(2);
            Assert.Equal(2, (int)GameManager.idHrOtherMode);
            Assert.Same(lobby._pickHero.spriteHero[2], lobby._pickHero.boxHero.sprite);
            Assert.True(lobby._pickHero.skeletonHero[2].activeSelf);
            lobby.OnclickRankReward();
            Assert.NotNull(lobby.pointParent.Find("RankWorldBoss(Clone)"));

            lobby.OnclickStart();
            Assert.Equal(0, (int)GameManager.key_worldBoss[1]);
            // Missions holds exactly one entry, mission 12.
            Assert.Equal(new object[] { 12 }, Missions);
            EngineLoop.Step();
            RunLoading();
            Assert.Equal(new[] { "Loading", "WorldBoss" }, Scenes);
        }
    }
}
