// Stand-in for DOTween's eases (DG.Tweening.Ease): the eases the program names, each a curve from 0 at
// the start of a tween to 1 at its end.
using System;

namespace DG.Tweening
{
    /// <summary>The shape of a tween's progress over time. Unset is DOTween's default, OutQuad.</summary>
    public enum Ease
    {
        Unset = 0,
        Linear,
        InOutSine,
        InCubic,
        OutCubic,
        InExpo,
        OutExpo,
        InBack,
        OutBack,
        Flash,
        InFlash,
        InOutFlash,
    }

    internal static class EaseCurve
    {
        const float BackOvershoot = 1.70158f;
        // A flash goes to the end value, back to the start and to the end again.
        const int FlashLegs = 3;

        /// <summary>The eased fraction for the time fraction t (0 to 1).</summary>
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1.0));
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InExpo: return (float)Math.Pow(2.0, 10.0 * (t - 1.0));
                case Ease.OutExpo: return (float)(1.0 - Math.Pow(2.0, -10.0 * t));
                case Ease.InBack: return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f; }
                case Ease.Flash: return Legs(t);
                case Ease.InFlash: return Legs(t * t);
                case Ease.InOutFlash: return Legs(t * t * (3f - 2f * t));
                default: return -t * (t - 2f); // OutQuad
            }
        }

        // A triangle wave of FlashLegs legs over s (0 to 1): 0 -> 1 -> 0 -> 1.
        static float Legs(float s)
        {
            float x = s * FlashLegs;
            int leg = Math.Min((int)x, FlashLegs - 1);
            float within = x - leg;
            return leg % 2 == 0 ? within : 1f - within;
        }
    }
}
