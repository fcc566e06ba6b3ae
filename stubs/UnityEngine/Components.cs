// Stand-in for the engine's SpriteRenderer, Animator, ParticleSystem (shape radius), Canvas, and the
// 3D Collider (a trigger target only: there is no 3D physics; the host sends OnTriggerEnter/Exit).
// No renderer: these keep the state the game sets, for the host and tests to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly List<string> triggers = new List<string>();

        /// <summary>The triggers set so far, in order (no controller runs them here).</summary>
        public IReadOnlyList<string> TriggersSet => triggers;

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class ParticleSystem : Component
    {
        float shapeRadius = 1f;

        public ShapeModule shape => new ShapeModule(this);

        /// <summary>A view on the system's emission shape: writes go through to the system.</summary>
        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system) { this.system = system; }

            public float radius
            {
                get => system.shapeRadius;
                set => system.shapeRadius = value;
            }
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }

    public class Collider : Component { }
}

