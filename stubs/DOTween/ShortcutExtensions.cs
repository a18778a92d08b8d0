// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and DOTweenModuleUI):
// DOMove, DOLocalMove(X/Y), DOScale(X), DORotate, DOLocalRotateQuaternion on a Transform, DOColor on a
// Material, DOColor/DOFade on a UI Graphic (Image, Text, ...), DOFade on a CanvasGroup.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Lerp
    {
        public static float Float(float a, float b, float t) { return a + (b - a) * t; }

        public static Vector3 Vector(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Color Colour(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Eases with overshoot go past 1, so the rotation is not clamped.
        public static Quaternion Rotation(Quaternion a, Quaternion b, float t)
        {
            // Spherical interpolation along the shorter arc.
            double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
            if (dot < 0) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            double wa, wb;
            if (dot > 0.9995)
            {
                wa = 1 - t; wb = t;
            }
            else
            {
                double theta = System.Math.Acos(dot), sin = System.Math.Sin(theta);
                wa = System.Math.Sin((1 - t) * theta) / sin;
                wb = System.Math.Sin(t * theta) / sin;
            }
            double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            double len = System.Math.Sqrt(x * x + y * y + z * z + w * w);
            if (len < 1e-9) return b;
            return new Quaternion((float)(x / len), (float)(y / len), (float)(z / len), (float)(w / len));
        }

        public static float Snap(float v, bool snapping) { return snapping ? Mathf.Round(v) : v; }

        public static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform's world position to endValue.</summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = Lerp.Snap(v, snapping),
                endValue, duration, Lerp.Vector);
        }

        /// <summary>Moves the transform's local position to endValue.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = Lerp.Snap(v, snapping),
                endValue, duration, Lerp.Vector);
        }

        /// <summary>Moves the transform's local x to endValue (y and z are left as they are then).</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(Lerp.Snap(x, snapping), p.y, p.z);
            }, endValue, duration, Lerp.Float);
        }

        /// <summary>Moves the transform's local y to endValue (x and z are left as they are then).</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, Lerp.Snap(y, snapping), p.z);
            }, endValue, duration, Lerp.Float);
        }

        /// <summary>Scales the transform's local scale to endValue.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                endValue, duration, Lerp.Vector);
        }

        /// <summary>Scales the transform's local x scale to endValue.</summary>
        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localScale.x, x =>
            {
                var s = target.localScale;
                target.localScale = new Vector3(x, s.y, s.z);
            }, endValue, duration, Lerp.Float);
        }

        /// <summary>Rotates the transform's world rotation to the euler angles endValue, the short way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Quaternion>(target, () => target.rotation, q => target.rotation = q,
                Quaternion.Euler(endValue), duration, Lerp.Rotation);
        }

        /// <summary>Rotates the transform's local rotation to endValue.</summary>
        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new ValueTweener<Quaternion>(target, () => target.localRotation, q => target.localRotation = q,
                endValue, duration, Lerp.Rotation);
        }

        /// <summary>Changes the material's main colour to endValue.</summary>
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c,
                endValue, duration, Lerp.Colour);
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Changes the graphic's colour (Image, Text, RawImage, ...) to endValue.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c,
                endValue, duration, Lerp.Colour);
        }

        /// <summary>Changes the graphic's alpha to endValue.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a =>
            {
                var c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration, Lerp.Float);
        }

        /// <summary>Changes the canvas group's alpha to endValue.</summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.alpha, a => target.alpha = a,
                endValue, duration, Lerp.Float);
        }
    }
}
