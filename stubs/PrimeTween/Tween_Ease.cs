// Stand-in for PrimeTween (package): the Ease and CycleMode enums and the ease curves.
using System;

namespace PrimeTween
{
    public enum Ease
    {
        Default = 0, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum CycleMode { Restart, Yoyo, Incremental, Rewind }

    internal static class Ease_Curve
    {
        const float PI = MathF.PI;

        /// <summary>Eased value of t in [0,1]; Default is OutQuad.</summary>
        internal static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * PI / 2);
                case Ease.OutSine: return MathF.Sin(t * PI / 2);
                case Ease.InOutSine: return -(MathF.Cos(PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.Default:
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - MathF.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - MathF.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return MathF.Pow(t, 4);
                case Ease.OutQuart: return 1 - MathF.Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * MathF.Pow(t, 4) : 1 - MathF.Pow(-2 * t + 2, 4) / 2;
                case Ease.InQuint: return MathF.Pow(t, 5);
                case Ease.OutQuint: return 1 - MathF.Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * MathF.Pow(t, 5) : 1 - MathF.Pow(-2 * t + 2, 5) / 2;
                case Ease.InExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return t < 0.5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - MathF.Sqrt(1 - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - MathF.Sqrt(1 - 4 * t * t)) / 2 : (MathF.Sqrt(1 - MathF.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InBack: return 2.70158f * t * t * t - 1.70158f * t * t;
                case Ease.OutBack: return 1 + 2.70158f * MathF.Pow(t - 1, 3) + 1.70158f * MathF.Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f ? Eval(Ease.InBack, t * 2) / 2 : 0.5f + Eval(Ease.OutBack, t * 2 - 1) / 2;
                case Ease.InElastic: return 1 - Eval(Ease.OutElastic, 1 - t);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * (2 * PI / 3)) + 1;
                case Ease.InOutElastic:
                    return t < 0.5f ? Eval(Ease.InElastic, t * 2) / 2 : 0.5f + Eval(Ease.OutElastic, t * 2 - 1) / 2;
                case Ease.InBounce: return 1 - Eval(Ease.OutBounce, 1 - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.InOutBounce:
                    return t < 0.5f ? Eval(Ease.InBounce, t * 2) / 2 : 0.5f + Eval(Ease.OutBounce, t * 2 - 1) / 2;
                default: return t;
            }
        }
    }
}
