/*
 * Three modes: keep aspect ratio, fix the width, or fix the height.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum ContentFitterMode { AspectRatio, FixedWidth, FixedHeight };
}
