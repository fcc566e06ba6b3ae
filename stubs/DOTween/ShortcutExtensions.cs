// Stand-in for DOTween's Transform shortcuts (DOMove, DOMoveX/Y, DOLocalMove, DOLocalMoveX/Y, DOScale,
// DOScaleY, DORotate, DOJump, DOPath with SetLookAt) and its path types. Start values are read when the
// tween starts (after its delay), so chained moves start where the last one ended.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The library has four rotate modes. Fast and WorldAxisAdd are absent here.
    /// </summary>
    public enum RotateMode { FastBeyond360, LocalAxisAdd }

    /// <summary>
    /// The library also offers a Linear path type. DOPath here never reads pathType and always
    /// builds a Catmull-Rom curve.
    /// </summary>
    public enum PathType { CatmullRom }

    /// <summary>TopDown2D: the path lies in the XY plane; looking along it turns the object about Z
    /// so that its Y axis points ahead.</summary>
    public enum PathMode { TopDown2D }

    public static class ShortcutExtensions
    {
        static Tweener Make(Transform target, float duration, Func<Motion> setup)
        {
            var t = new Tweener();
            t.Init(target, duration, setup);
            return t;
        }

        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.position, endValue,
                p => target.position = new Vector3(Snap(p.x, snapping), Snap(p.y, snapping), Snap(p.z, snapping))));

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.position.x, endValue, x =>
            {
                Vector3 p = target.position;
                p.x = Snap(x, snapping);
                target.position = p;
            }));

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.position.y, endValue, y =>
            {
                Vector3 p = target.position;
                p.y = Snap(y, snapping);
                target.position = p;
            }));

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.localPosition, endValue,
                p => target.localPosition = new Vector3(Snap(p.x, snapping), Snap(p.y, snapping), Snap(p.z, snapping))));

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.localPosition.x, endValue, x =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(x, snapping);
                target.localPosition = p;
            }));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Make(target, duration, () => Motion.Line(target.localPosition.y, endValue, y =>
            {
                Vector3 p = target.localPosition;
                p.y = Snap(y, snapping);
                target.localPosition = p;
            }));

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            Make(target, duration, () => Motion.Line(target.localScale, new Vector3(endValue, endValue, endValue), s => target.localScale = s));

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Make(target, duration, () => Motion.Line(target.localScale.y, endValue, y =>
            {
                Vector3 s = target.localScale;
                s.y = y;
                target.localScale = s;
            }));

        /// <summary>FastBeyond360: from the current euler angles to endValue, going past 360.
        /// LocalAxisAdd: turns by endValue about the local axes.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            Make(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    Quaternion start = target.localRotation;
                    return Motion.Line(Vector3.zero, endValue, a => target.localRotation = start * Quaternion.Euler(a));
                }
                return Motion.Line(target.eulerAngles, endValue, a => target.eulerAngles = a);
            });

        /// <summary>Moves to endValue while hopping numJumps times, each hop peaking jumpPower above the line.</summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Make(target, duration, () =>
            {
                // The library's DOJump returns a Sequence. Here one Tweener does the whole move,
                // and each hop is the parabola 4h(1-h) of the hop fraction h. For example, with
                // numJumps 2 and e 0.25, h is 0.5 and the lift is jumpPower. Setting h to 0 once e
                // reaches 1 keeps an overshooting ease from starting a new hop.
                Vector3 start = target.position;
                var m = Motion.Line(start, endValue, null);
                m.apply = e =>
                {
                    Vector3 p = start + (endValue - start) * e;
                    float hop = e * numJumps;
                    hop -= (float)Math.Floor(hop);
                    if (e >= 1f) hop = 0f;
                    p.y += jumpPower * 4f * hop * (1f - hop);
                    target.position = new Vector3(Snap(p.x, snapping), Snap(p.y, snapping), Snap(p.z, snapping));
                };
                return m;
            });

        /// <summary>Moves along a Catmull-Rom curve from the current position through the waypoints,
        /// at even speed along the curve (resolution: samples per segment).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10, Color? gizmoColor = null)
        {
            var t = new Tweener();
            t.Init(target, duration, () =>
            {
                // pathType, pathMode and gizmoColor are ignored here, and no gizmo is drawn. The
                // library also has 3D and side-scroller look modes, but SetLookAt here always
                // turns about Z.
                t.path = new CurvePath(target.position, path, Math.Max(resolution, 1));
                return new Motion
                {
                    apply = e =>
                    {
                        t.pathFraction = Math.Clamp(e, 0f, 1f);
                        target.position = t.path.At(t.pathFraction);
                    },
                    length = t.path.Length
                };
            });
            return t;
        }

        /// <summary>On a path tween: turns the object toward the point lookAhead (a fraction of the path) ahead.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            var target = (Transform)t.target;
            t.lookAt = () =>
            {
                if (t.path == null) return;
                Vector3 here = target.position;
                Vector3 ahead = t.path.At(Math.Min(t.pathFraction + lookAhead, 1f));
                Vector3 d = ahead - here;
                if (d.x * d.x + d.y * d.y < 1e-10f) return;
                float angle = (float)(Math.Atan2(d.y, d.x) * 180.0 / Math.PI) - 90f;
                target.rotation = Quaternion.Euler(0f, 0f, angle);
            };
            return t;
        }
    }

    /// <summary>A Catmull-Rom curve sampled into a polyline with cumulative lengths.</summary>
    internal sealed class CurvePath
    {
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> lengths = new List<float>();

        public float Length => lengths[lengths.Count - 1];

        public CurvePath(Vector3 start, Vector3[] waypoints, int resolution)
        {
            var wp = new List<Vector3> { start };
            wp.AddRange(waypoints);
            points.Add(start);
            lengths.Add(0f);
            for (int i = 0; i < wp.Count - 1; i++)
            {
                Vector3 p0 = wp[Math.Max(i - 1, 0)], p1 = wp[i], p2 = wp[i + 1], p3 = wp[Math.Min(i + 2, wp.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                {
                    float u = (float)s / resolution, u2 = u * u, u3 = u2 * u;
                    Vector3 p = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
                    lengths.Add(lengths[lengths.Count - 1] + (p - points[points.Count - 1]).magnitude);
                    points.Add(p);
                }
            }
        }

        /// <summary>The point at fraction e of the curve's length.</summary>
        public Vector3 At(float e)
        {
            float d = e * Length;
            int i = 1;
            while (i < lengths.Count - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            return seg > 0f ? points[i - 1] + (points[i] - points[i - 1]) * ((d - lengths[i - 1]) / seg) : points[i];
        }
    }
}
