/*
 * Tests two tween-driven components built from JSON prefab descriptions: Spawn parses the
 * description, instantiates it and returns the component under test, and the tests then step the
 * engine frame by frame and check the transforms. AssertNear allows 0.02 of slack for tween
 * rounding.
 */
using System.Text.Json;
using Framework.Util;
using UnityEngine;
using Xunit;

namespace Tests.Tween
{
    public class UtilMotionTests : EngineTest
    {
        /// <summary>Instantiates a prefab description and returns its T (naming T loads the game's assembly for the prefab's type lookup).</summary>
        static T Spawn<T>(string prefab) where T : Component =>
            Object.Instantiate(PrefabBuilder.Build(JsonDocument.Parse(prefab).RootElement)).GetComponent<T>();

        static void AssertNear(float expected, float actual) => Assert.True(System.Math.Abs(expected - actual) < 0.02f, $"expected {expected}, got {actual}");

        [Fact]
        public void FloatingBobsGraphicAndShadowBackAndForthAndDisablingStopsOnlyItsOwnTweens()
        {
            // The Graphic child starts at y 0.5 and the Shadow at scale (1, 0.5, 1); _targetY 1.5
            // is the top of the bob.
            var floating = Spawn<AutoFloating>(@"{""name"": ""Pet"", ""components"": [{""type"": ""AutoFloating"", ""fields"":
                {""_targetY"": 1.5, ""_graphic"": {""ref"": ""Graphic""}, ""_shadow"": {""ref"": ""Shadow""}}}],
                ""children"": [{""name"": ""Graphic"", ""position"": [0, 0.5, 0]}, {""name"": ""Shadow"", ""scale"": [1, 0.5, 1]}]}");
            GameObject pet = floating.gameObject;
            Transform graphic = pet.transform.Find("Graphic"), shadow = pet.transform.Find("Shadow");
            // The graphic is moved to y 3 so the test can show that StartFloating puts it back to
            // 0.5.
            graphic.localPosition = new Vector3(0f, 3f, 0f);

            floating.StartFloating();
            Assert.Equal(0.5f, graphic.localPosition.y);
            EngineLoop.Step(30);
            // After 30 frames the graphic is halfway up (1.0) and the shadow has grown to about
            // (1.1, 0.6); after 60 frames it reaches 1.5, and 45 frames later it has come back
            // down to 0.75.
            AssertNear(1.0f, graphic.localPosition.y);
            AssertNear(1.1f, shadow.localScale.x);
            AssertNear(0.6f, shadow.localScale.y);
            EngineLoop.Step(30);
            AssertNear(1.5f, graphic.localPosition.y);
            AssertNear(1.2f, shadow.localScale.x);
            EngineLoop.Step(45);
            AssertNear(0.75f, graphic.localPosition.y);

            pet.SetActive(false);
            EngineLoop.Step(15);
            // With the object inactive, after 15 frames the graphic reads 0.5 again.
            AssertNear(0.5f, graphic.localPosition.y);
        }

        [Fact]
        public void EachPeriodEveryTransformTakesTheNextOnesPlace()
        {
            Transform row = Spawn<SwapPositionPeriodically>(@"{""name"": ""Row"", ""components"": [{""type"": ""SwapPositionPeriodically"", ""fields"":
                {""_period"": 1, ""_transforms"": [{""ref"": ""A""}, {""ref"": ""B""}, {""ref"": ""C""}]}}],
                ""children"": [{""name"": ""A"", ""position"": [1, 0, 0]}, {""name"": ""B"", ""position"": [2, 0, 0]}, {""name"": ""C"", ""position"": [3, 0, 0]}]}").transform;
            Transform a = row.Find("A"), b = row.Find("B"), c = row.Find("C");

            // 55 frames are still inside the first 1 s period, so nothing has moved yet; after 65
            // frames the period has passed.
            EngineLoop.Step(55);
            Assert.Equal(1f, a.position.x);
            EngineLoop.Step(10);
            // Each transform takes the next one's x and the last takes the first's: A 1→2, B 2→3,
            // C 3→1; one more period gives (3, 1, 2).
            Assert.Equal((2f, 3f, 1f), (a.position.x, b.position.x, c.position.x));
            EngineLoop.Step(60);
            Assert.Equal((3f, 1f, 2f), (a.position.x, b.position.x, c.position.x));
        }
    }
}
