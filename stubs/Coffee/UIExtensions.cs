// Stand-in for the Coffee UIEffect package (Coffee.UIExtensions): ParameterTexture, which the game
// only names, and UIEffectCapturedImage, which captures the screen into a texture. No renderer: a
// capture gives a new blank texture and releases the previous one.
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class ParameterTexture { }

    public class UIEffectCapturedImage : Graphic
    {
        public Texture capturedTexture { get; private set; }

        public void Capture()
        {
            if (capturedTexture != null) Object.Destroy(capturedTexture);
            capturedTexture = new Texture { name = name + " capture" };
        }
    }
}
