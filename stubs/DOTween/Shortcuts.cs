// Small working replacement for DOTween (outside code): the shortcut tweens on engine objects
// (DOTween's ShortcutExtensions) that the game's scripts call. Each tweens one property of its target
// and stops when the target is destroyed or killed with DOKill / DOTween.Kill(target).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Single-axis shortcuts here tween a float; in DOTween they return a TweenerCore over the
        /// whole Vector3 (Vector2 for anchored positions) restricted to that axis.
        /// </summary>
        static TweenerCore<float> Axis(Component target, DOGetter<Vector3> get, DOSetter<Vector3> set, int axis, float endValue, float duration)
            => DOTween.Make(() => get()[axis], x => { var v = get(); v[axis] = x; set(v); }, endValue, duration, DOTween.Lerp, target);

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp, target);
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) => DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<float> DOScaleX(this Transform target, float endValue, float duration) => Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);
        public static TweenerCore<float> DOScaleY(this Transform target, float endValue, float duration) => Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);

        /// <summary>
        /// snapping is ignored in this stub; in DOTween true rounds the tweened values to whole
        /// numbers.
        /// </summary>
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Make(() => target.position, v => target.position = v, endValue, duration, DOTween.Lerp, target);
        public static TweenerCore<float> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.Make(() => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.Lerp, target);
        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);

        /// Tweens the local Euler angles; Fast takes the shortest way round on each axis.
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Make(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration,
                (a, b, k) => mode == RotateMode.Fast ? a + new Vector3(Turn(a.x, b.x), Turn(a.y, b.y), Turn(a.z, b.z)) * k : DOTween.Lerp(a, b, k), target);

        /// <summary>
        /// In this stub WorldAxisAdd and LocalAxisAdd lerp to endValue as an absolute angle; in
        /// DOTween they add endValue to the current rotation.
        /// </summary>
        static float Turn(float from, float to)
        {
            float d = (to - from) % 360;
            if (d > 180) d -= 360; else if (d < -180) d += 360;
            return d;
        }

        /// Moves to endValue in numJumps hops that rise jumpPower above the straight line.
        public static TweenerCore<Vector3> DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => DOTween.Make(() => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, k) =>
            {
                // In DOTween DOLocalJump returns a Sequence, not a tweener.
                float hop = k * Math.Max(numJumps, 1) % 1;
                return DOTween.Lerp(a, b, k) + new Vector3(0, jumpPower * 4 * hop * (1 - hop), 0);
            }, target);

        /// Moves through the path's world points (from the current position), straight between them.
        public static TweenerCore<Vector3> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => DOTween.Make(() => target.position, v => target.position = v, path[path.Length - 1], duration, (a, b, k) => PathPoint(a, path, k), target);

        /// <summary>
        /// pathType, pathMode, resolution and gizmoColor are ignored, so the path is always
        /// straight segments, whereas DOTween's CatmullRom curves through the points.
        /// </summary>
        static Vector3 PathPoint(Vector3 start, Vector3[] path, float k)
        {
            float total = 0;
            var prev = start;
            foreach (var p in path) { total += (p - prev).magnitude; prev = p; }
            float left = Mathf.Clamp01(k) * total;
            prev = start;
            foreach (var p in path)
            {
                float len = (p - prev).magnitude;
                if (left <= len && len > 0) return DOTween.Lerp(prev, p, left / len);
                left -= len; prev = p;
            }
            return path.Length > 0 ? path[path.Length - 1] : start;
        }

        public static TweenerCore<float> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 0, endValue, duration);
        public static TweenerCore<float> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue, duration);

        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
            => DOTween.Make(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.Lerp, target);
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.Make(() => target.alpha, a => target.alpha = a, endValue, duration, DOTween.Lerp, target);

        public static TweenerCore<Vector2> DOOffset(this Material target, Vector2 endValue, string property, float duration)
            => DOTween.Make(() => target.GetTextureOffset(property), v => target.SetTextureOffset(property, v), endValue, duration, DOTween.Lerp, target);

        /// Kills the tweens whose target is this component.
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
