using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Data
{
    public class TestGameTests : EngineTest
    {
        static TestGame Make(bool isTest)
        {
            GameObject go = new GameObject("TestGame");
            TestGame test = go.AddComponent<TestGame>();
            test._SetIt = go.AddComponent<SetDataItemsInGame>();
            test.isTest = isTest;
            return test;
        }

        [Fact]
        public void TestModeFillsTheSaveWithTestValuesAndGear()
        {
            DataController.LoadData();
            GameManager.countList = 100;
            GameManager.levelHero[2] = 60;
            Make(true);
            EngineLoop.Step();

            Assert.Empty(Log.FindAll(l => l.StartsWith("Exception") || l.StartsWith("Error")));
            Assert.True(TestGame.isLocalTest);
            Assert.Equal(("Test_User01", "Test_User01", 2, ""), (GameManager.userId, GameManager.userFBId, GameManager.isLogin, GameManager.userName));
            Assert.Equal((20000, 2000, 60, 30000), ((int)GameManager.totalCoin, (int)GameManager.totalGem, (int)GameManager.key_stageHard, (int)GameManager.numberSnowman));
            Assert.Equal((45, 60), ((int)GameManager.levelHero[0], (int)GameManager.levelHero[2]));
            Assert.Equal((2000, 0, 2000), ((int)GameManager.NumberMaterial[36], (int)GameManager.NumberMaterial[37], (int)GameManager.NumberMaterial[86]));
            Assert.Equal(7, DataController.ItemBags.Count);
            Assert.Equal(107, (int)GameManager.countList);
            ItemController weapon = DataController.ItemBags[0];
            Assert.Equal((100, 0, 6, 2, 15), (weapon.ItemID, weapon.type, weapon.levelID, weapon.colour, weapon.levelItem));
            Assert.Equal(120f, weapon.ATK);
            Assert.Equal(8, DataController.ItemBags[6].type);
            Assert.Equal(200, DataController.GetHeroByID(16).soul);
        }

        [Fact]
        public void WithoutTestModeOnlyTheFlagIsWritten()
        {
            DataController.LoadData();
            GameManager.totalCoin = 5;
            string before = JsonUtility.ToJson(UserStandard.CreateUserInfo());
            TestGame.isLocalTest = true;
            Make(false);
            EngineLoop.Step();

            Assert.False(TestGame.isLocalTest);
            Assert.Equal(before, JsonUtility.ToJson(UserStandard.CreateUserInfo()));
            Assert.Empty(DataController.ItemBags);
        }
    }
}
