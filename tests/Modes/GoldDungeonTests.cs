/*
 * Walks the gold dungeon lobby from LobbyTest through hell mode and a hero picked in the picker.
 * It then presses start, which spends a key, fires mission event 9 and loads the mode's scene
 * after Loading.
 */
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    public class GoldDungeonTests : LobbyTest
    {
        [Fact]
        public void HellModeAHeroPickedInTheLobbyAndAKeyTakeTheTeamThroughLoading()
        {
            // Team level 45 is above the 41 that hell mode needs.
            GameManager.levelTeam = 45;
            GameManager.key_goldDungeon = 2;
            GameManager.heroesBattle = new[] { -1, -1, -1 };
            GoldDungeon gold = Gold();
            EngineLoop.Step();
            Assert.Equal(0, (int)GameManager.key_EasyHardHelllOtherMode);
            Assert.Equal("2", gold.TextKey.text);

            gold.OnclickBtnNormalHardHell(2);
            Assert.Equal(2, (int)GameManager.key_EasyHardHelllOtherMode);
            // The chosen mode's button stops taking raycasts, so it cannot be pressed again, while
            // the other buttons stay live.
            Assert.False(gold.btnNormalHardHell[2].raycastTarget);
            Assert.True(gold.btnNormalHardHell[0].raycastTarget);

            // The picker opens under pointParent; a hero button places the hero and the team panel redraws.
            gold.OnclickModify();
            var picker = gold.pointParent.GetComponentInChildren<SystemHeroController>();
            // Hero 3 fills the first empty slot, 0, and the team panel shows its sprite and its
            // figure there.
            picker.OnclickPickHero(3);
            Assert.Equal(new[] { 3, -1, -1 }, GameManager.heroesBattle);
            PickHero team = gold._pickHero;
            Assert.Same(team.spriteHero[3], team.boxHero[0].sprite);
            Assert.Same(team.spriteEmpty, team.boxHero[1].sprite);
            Assert.True(team.skeletonHero[3].activeSelf);
            Assert.Same(team.posHero[0], team.skeletonHero[3].transform.parent);
            Assert.True(int.Parse(team.textPower.text) > 0);

            gold.OnclickStart();
            Assert.Equal(1, (int)GameManager.key_goldDungeon);
            Assert.Equal(new object[] { 9 }, Missions);
            // The load request comes one step after the start, not during the click.
            EngineLoop.Step();
            Assert.Equal(new[] { "Loading" }, Scenes);
            RunLoading();
            Assert.Equal(new[] { "Loading", "GoldDungeon" }, Scenes);
        }
    }
}
