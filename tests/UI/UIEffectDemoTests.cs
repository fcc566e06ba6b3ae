/*
 * Checks the UIEffect demo controller against a spawned prefab. Each step depends on the one
 * before it: the controller must enable the mask, open, capture and close on the panel's animator,
 * switch the canvas render mode and scale time. Captured textures are checked across a frame step,
 * because the replaced texture only reads as destroyed after that step.
 */
using Coffee.UIExtensions;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    public class UIEffectDemoTests : EngineTest
    {
        /// <summary>
        /// The controller's mask field is wired to the Mask child through a ref. The RectMask2D
        /// starts disabled, so the assertion after the first step can only pass if the controller
        /// enabled it.
        /// </summary>
        const string Demo = @"{""name"": ""Demo"", ""components"": [
            {""type"": ""UnityEngine.RectTransform""}, {""type"": ""UnityEngine.Canvas""},
            {""type"": ""Coffee.UIExtensions.UIEffect_Demo"", ""fields"": {""mask"": {""ref"": ""Mask""}}}],
          ""children"": [
            {""name"": ""Mask"", ""components"": [{""type"": ""UnityEngine.UI.RectMask2D"", ""enabled"": false}]},
            {""name"": ""Panel"", ""components"": [{""type"": ""UnityEngine.Animator""}],
             ""children"": [{""name"": ""Captured"", ""components"": [{""type"": ""Coffee.UIExtensions.UIEffectCapturedImage""}]}]}]}";

        [Fact]
        public void DemoEnablesMaskCapturesBeforeOpeningAndSwitchesCanvasMode()
        {
            GameObject demo = UiPrefab.Spawn(Demo);
            var controller = demo.GetComponent<UIEffect_Demo>();
            EngineLoop.Step();
            Assert.True(demo.transform.Find("Mask").GetComponent<UnityEngine.UI.RectMask2D>().enabled);

            var anim = demo.transform.Find("Panel").GetComponent<Animator>();
            var captured = anim.GetComponentInChildren<UIEffectCapturedImage>();
            controller.Open(anim);
            // Open alone must already produce a texture, because this first one is kept to test
            // its replacement.
            Texture first = captured.capturedTexture;
            Assert.NotNull(first);
            controller.Capture(anim);
            controller.Close(anim);
            EngineLoop.Step();
            // Uses == rather than Assert.Null because a destroyed texture still exists as a
            // reference and only compares equal to null through the overloaded equality operator.
            Assert.True(first == null);
            Assert.NotNull(captured.capturedTexture);
            // TriggersSet records animator triggers in call order, so the order of Open, Capture
            // and Close is part of the contract.
            Assert.Equal(new[] { "Open", "Capture", "Close" }, anim.TriggersSet);

            controller.SetCanvasOverlay(false);
            Assert.Equal(RenderMode.ScreenSpaceCamera, demo.GetComponent<Canvas>().renderMode);
            controller.SetTimeScale(0.5f);
            EngineLoop.Step(1, 0.1f);
            // A time scale of 0.5 applied to a 0.1 second step gives 0.5 × 0.1 = 0.05, checked to
            // four decimal places.
            Assert.Equal(0.05f, Time.deltaTime, 4);
        }
    }
}
