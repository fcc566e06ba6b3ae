/*
 * Checks the refusal paths of three lobbies built by LobbyTest. Each test presses mode or start
 * buttons with one condition missing and reads the notices written to Log or opened under
 * pointParent. It then confirms that keys, the mode choice, Scenes and Missions did not move.
 */
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    /// <summary>What each lobby refuses: a locked mode, no key, no hero, a dead boss. Nothing is spent, no scene loads.</summary>
    public class RefusalTests : LobbyTest
    {
        [Fact]
        public void GoldDungeonRefusesLockedModesAndAnEmptyTeamOrKeyBag()
        {
            // Level 30 allows hard but not hell, which needs 41, so the refused click leaves the
            // mode at hard.
            GameManager.levelTeam = 30;
            GameManager.key_goldDungeon = 1;
            GameManager.heroesBattle = new[] { -1, -1, -1 };
            GoldDungeon gold = Gold();
            EngineLoop.Step();

            gold.OnclickBtnNormalHardHell(1);
            gold.OnclickBtnNormalHardHell(2);
            Assert.Equal(1, (int)GameManager.key_EasyHardHelllOtherMode);
            Assert.Contains("Notification: Hell mode opens at team level 41.", Log);

            // No hero: the picker opens instead and the key is kept.
            gold.OnclickStart();
            // An empty team opens the picker, linked to this lobby, instead of starting, and the
            // key is kept.
            Assert.NotNull(gold.pointParent.GetComponentInChildren<SystemHeroController>()._goldDungeon);
            Assert.Equal(1, (int)GameManager.key_goldDungeon);

            // With a hero placed but no key, the check falls through to the key notice.
            GameManager.heroesBattle[0] = 0;
            GameManager.key_goldDungeon = 0;
            gold.OnclickStart();
            Assert.Contains("Notification: Not enough Chaos keys.", Log);
            // A step after the refusals shows that no deferred load request was queued.
            EngineLoop.Step();
            Assert.Empty(Scenes);
            Assert.Empty(Missions);
        }

        [Fact]
        public void DeadCityRefusesHardBelowLevel25AndStartingWithoutAKey()
        {
            // Level 24 is one below the hard-mode level of 25.
            GameManager.levelTeam = 24;
            GameManager.key_dailyDungeon = 0;
            DeadCityController city = DeadCity();
            EngineLoop.Step();

            city.OnclickBtnNormalHardHell(1);
            Assert.Equal(0, (int)GameManager.key_EasyHardHelllOtherMode);
            Assert.Equal(30, city.pointParent.GetComponentInChildren<NotificeController>().typeNotifice);

            city.OnclickStart();
            EngineLoop.Step();
            // One notice at a time: the toast replaces the locked-mode notice, 300 up.
            NotificeController toast = city.pointParent.GetComponentInChildren<NotificeController>();
            Assert.Equal(24, toast.typeNotifice);
            Assert.Equal(300f, toast.GetComponent<RectTransform>().anchoredPosition.y);
            // A single child under pointParent shows that the locked-mode notice was removed when
            // the toast opened.
            Assert.Equal(1, city.pointParent.childCount);
            Assert.Empty(Scenes);
        }

        [Fact]
        public void WorldBossRefusesWithoutAKeyOrAGuardianOrAgainstADeadBoss()
        {
            // Boss 0 has 0 of 900 health, shown as 0%, while the other two are alive.
            WorldBossController lobby = WorldBoss(0, @"{""dataBoss"":[{""currentHP"":0,""maxHP"":900},{""currentHP"":1,""maxHP"":900},{""currentHP"":1,""maxHP"":900}]}");
            EngineLoop.Step();
            Assert.Equal("0%", lobby.healthPercent[0].text);

            // Checks run key, then guardian, then boss health; each step supplies the item missing
            // before, and the next refusal appears.
            GameManager.key_worldBoss[0] = 0;
            lobby.OnclickStart();
            Assert.Contains("Notification: Not enough Chaos keys.", Log);

            GameManager.key_worldBoss[0] = 1;
            lobby.OnclickStart();
            Assert.Contains("Notification: You have no guardian for this battle.", Log);

            GameManager.idHrOtherMode = 1;
            lobby.OnclickStart();
            Assert.Contains("Notification: The boss is already dead.", Log);
            // The key survives all three refusals.
            Assert.Equal(1, (int)GameManager.key_worldBoss[0]);
            EngineLoop.Step();
            Assert.Empty(Scenes);
        }
    }
}
