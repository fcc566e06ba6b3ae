/*
 * Tests two menu widgets wired up by hand, without prefabs: ButtonChangeController swaps and
 * resizes its sprites and toggles its mark objects when pressed and released, and
 * ScrollArrowController pages a horizontal scroll and greys whichever arrow is at an end. Every
 * sprite is a blank texture cut to a given size, so the resizing can be checked against those
 * sizes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.UI
{
    public class MenuWidgetTests : EngineTest
    {
        static Image NewImage(string name) => new GameObject(name, typeof(RectTransform)).AddComponent<Image>();

        /// <summary>
        /// The sprite rectangle sets the size that ButtonChangeController copies into sizeDelta,
        /// for example 220 by 90 for spriteDown.
        /// </summary>
        static Sprite SpriteOfSize(float w, float h) => Sprite.Create(new Texture2D(), new Rect(0, 0, w, h), Vector2.zero);

        [Fact]
        public void PressedButtonSwapsSpritesResizesAndTogglesItsMarks()
        {
            var button = new GameObject("Tab").AddComponent<ButtonChangeController>();
            button.type = 2;
            button.Image = NewImage("Image");
            button.ImageSmall = NewImage("Small");
            (button.spriteUp, button.spriteDown, button.smallUp, button.smallDown) = (SpriteOfSize(200, 80), SpriteOfSize(220, 90), SpriteOfSize(40, 40), SpriteOfSize(44, 44));
            button.Image2Up = new GameObject("Up");
            button.Image2Down = new GameObject("Down");

            button.OnClickDown();
            Assert.Same(button.spriteDown, button.Image.sprite);
            // With type 2, a press copies each sprite's own size into its image: 220x90 for the
            // main image and 44x44 for the small one.
            Assert.Equal(new Vector2(220, 90), button.Image.rectTransform.sizeDelta);
            Assert.Equal(new Vector2(44, 44), button.ImageSmall.rectTransform.sizeDelta);
            Assert.False(button.Image2Up.activeSelf);
            Assert.True(button.Image2Down.activeSelf);

            button.OnClickUp();
            Assert.Same(button.spriteUp, button.Image.sprite);
            Assert.True(button.Image2Up.activeSelf);
            Assert.False(button.Image2Down.activeSelf);

            // Types other than 0, 2 and 3 swap only the small image.
            button.type = 1;
            button.OnClickDown();
            Assert.Same(button.spriteUp, button.Image.sprite);
            Assert.Same(button.smallDown, button.ImageSmall.sprite);
        }

        [Fact]
        public void ArrowsPageTheScrollOneStepAndGreyTheEnds()
        {
            var root = new GameObject("Offers");
            // Kept inactive until every reference is assigned, so the controller's enable code
            // sees them.
            root.SetActive(false);
            var arrows = root.AddComponent<ScrollArrowController>();
            arrows.scroll = root.AddComponent<ScrollRect>();
            arrows.Content = new GameObject("Content").transform;
            // Four offers: starting from 0, four right clicks take the position to 1 in steps of
            // 0.25.
            for (int i = 0; i < 4; i++) new GameObject("Offer" + i).transform.SetParent(arrows.Content);
            arrows._arrowBack = NewImage("Back");
            arrows._arrowNext = NewImage("Next");
            arrows._gray = new Material();
            root.SetActive(true);

            arrows.OnclickRightArrow();
            // At position 0 the back arrow is grey.
            Assert.Same(arrows._gray, arrows._arrowBack.material);
            EngineLoop.Step(10, 0.02f);
            // Ten 0.02 s frames let the scroll tween finish, landing at 0.25.
            Assert.Equal(0.25f, arrows.scroll.horizontalNormalizedPosition, 3);

            // A second click before the tween moved completes it: the page lands on a whole step.
            arrows.OnclickRightArrow();
            arrows.OnclickRightArrow();
            Assert.Equal(0.5f, arrows.scroll.horizontalNormalizedPosition, 3);
            for (int i = 0; i < 3; i++)
            {
                arrows.OnclickRightArrow();
                EngineLoop.Step(10, 0.02f);
            }
            Assert.Equal(1f, arrows.scroll.horizontalNormalizedPosition, 3);
            // At position 1 the next arrow is grey; a left click then goes back one step to 0.75.
            Assert.Same(arrows._gray, arrows._arrowNext.material);

            arrows.OnclickLeftArrow();
            EngineLoop.Step(10, 0.02f);
            Assert.Equal(0.75f, arrows.scroll.horizontalNormalizedPosition, 3);
        }
    }
}
