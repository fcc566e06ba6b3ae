/*
 * Tests two UI helpers spawned from JSON prefab descriptions with UiPrefab.Spawn: StatusIcon,
 * which drives the images of its children, and RandomSpriteOnEnable, which picks a sprite each
 * time its object is enabled. The third test checks that an empty setup logs no exception.
 */
using Framework.UI;
using Framework.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.UI
{
    public class FrameworkUiTests : EngineTest
    {
        [Fact]
        public void StatusIconShowsSpriteAndDurationAndHidesAllImages()
        {
            // The order of the children matters: StatusIcon's Duration image is child 0 and its
            // Picture image is child 1, as read below with GetChild.
            GameObject icon = UiPrefab.Spawn(@"{""name"": ""StatusIcon"", ""components"": [
                {""type"": ""UnityEngine.RectTransform""}, {""type"": ""UnityEngine.UI.Image""}, {""type"": ""Framework.UI.StatusIcon""}],
              ""children"": [
                {""name"": ""Duration"", ""components"": [{""type"": ""UnityEngine.RectTransform""}, {""type"": ""UnityEngine.UI.Image""}]},
                {""name"": ""Picture"", ""components"": [{""type"": ""UnityEngine.RectTransform""}, {""type"": ""UnityEngine.UI.Image""}]}]}");
            var status = icon.GetComponent<StatusIcon>();
            Sprite stun = Resources.Load<Sprite>("UI/Status/stun");

            status.StatusSprite = stun;
            status.DurationPercentage = 0.25f;
            status.Active = false;

            Image duration = icon.transform.GetChild(0).GetComponent<Image>(), picture = icon.transform.GetChild(1).GetComponent<Image>();
            Assert.Same(stun, picture.sprite);
            Assert.Equal(0.25f, duration.fillAmount);
            Assert.All(new[] { icon.GetComponent<Image>(), duration, picture }, i => Assert.False(i.enabled));
            Assert.True(icon.activeSelf);
            status.Active = true;
            Assert.All(icon.GetComponentsInChildren<Image>(), i => Assert.True(i.enabled));
        }

        [Fact]
        public void RandomSpritePicksFromTheListOnEachEnable()
        {
            // The seed makes the 20 picks repeatable, so seeing both sprites does not depend on
            // chance.
            Random.InitState(7);
            GameObject fx = UiPrefab.Spawn(@"{""name"": ""Splash"", ""components"": [{""type"": ""UnityEngine.SpriteRenderer""},
                {""type"": ""Framework.Util.RandomSpriteOnEnable"", ""fields"": {""_renderer"": {""ref"": """"},
                  ""_sprites"": [{""resource"": ""Fx/splash1""}, {""resource"": ""Fx/splash2""}]}}]}");
            var seen = new System.Collections.Generic.HashSet<string>();
            for (int i = 0; i < 20; i++)
            {
                seen.Add(fx.GetComponent<SpriteRenderer>().sprite.name);
                fx.SetActive(false);
                // Each off/on cycle is one OnEnable, so each one picks a sprite again.
                fx.SetActive(true);
            }
            Assert.Equal(new[] { "splash1", "splash2" }, new System.Collections.Generic.SortedSet<string>(seen));
        }

        [Fact]
        public void RandomSpriteWithoutRendererLeavesOthersAlone()
        {
            // No _renderer field and an empty sprite list: the sprite stays null and nothing is
            // logged as an exception.
            GameObject fx = UiPrefab.Spawn(@"{""name"": ""Splash"", ""components"": [{""type"": ""UnityEngine.SpriteRenderer""},
                {""type"": ""Framework.Util.RandomSpriteOnEnable"", ""fields"": {""_sprites"": []}}]}");
            Assert.Null(fx.GetComponent<SpriteRenderer>().sprite);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
        }
    }
}
