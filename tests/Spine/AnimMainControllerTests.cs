using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Spine
{
    public class AnimMainControllerTests : EngineTest
    {
        [Fact]
        public void TitleSkeletonPlaysMoveAfterTwoSecondsThenEveryFiveAndReturnsToNormal()
        {
            // The title scene's skeleton: a SkeletonGraphic looping "normal" (normal 2 s, move 1.5 s).
            var go = new GameObject("Title");
            go.SetActive(false);
            var graphic = go.AddComponent<SkeletonGraphic>();
            graphic.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/MainTitle_SkeletonData");
            graphic.startingAnimation = "normal";
            graphic.startingLoop = true;
            go.AddComponent<AnimMainController>().skeleton = graphic;
            go.SetActive(true);

            string At(float seconds)
            {
                EngineLoop.Step(Mathf.RoundToInt((seconds - Time.time) / 0.1f), 0.1f);
                return graphic.AnimationState.GetCurrent(0).Animation.Name;
            }

            // "normal" loops (its Complete restarts it); "move" replaces it mid-loop at 2 s, and
            // when "move" completes at 3.5 s the title goes back to "normal".
            Assert.Equal(new[] { "normal", "normal", "move", "normal", "normal", "move", "normal" },
                new[] { At(1f), At(1.95f), At(2.5f), At(3.8f), At(6.9f), At(7.5f), At(8.8f) });
        }
    }
}
