// Stand-in for UnityEngine.LayerMask and the project's layer table (Tags and Layers settings):
// Unity's built-in layers and the user layers the game names in code.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // The project's layers; a prefab file gives an object's layer by number (see README.md).
        static readonly string[] names = Table();

        static string[] Table()
        {
            var t = new string[32];
            t[0] = "Default";
            t[1] = "TransparentFX";
            t[2] = "Ignore Raycast";
            t[4] = "Water";
            t[5] = "UI";
            t[8] = "Unit";
            t[9] = "BossSwamp";
            t[10] = "LOS";
            return t;
        }

        // Serialized as in the engine's scene files: {"m_Bits": 256}.
        [SerializeField] int m_Bits;

        public static implicit operator int(LayerMask mask) => mask.m_Bits;

        public static implicit operator LayerMask(int bits) => new LayerMask { m_Bits = bits };

        /// <summary>The layer's number, or -1 when the project has no layer of that name.</summary>
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);

        /// <summary>The layer's name, or "" for an unnamed or out-of-range layer.</summary>
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";

        /// <summary>The mask holding the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
