// Stand-in for PrimeTween (package): the Ease and CycleMode enums and the ease curves.
namespace PrimeTween
{
    public enum Ease { Default = 0, Linear }

    public enum CycleMode { Restart, Yoyo }

    internal static class Ease_Curve
    {
        /// <summary>Eased value of t in [0,1]; Default is OutQuad.</summary>
        internal static float Eval(Ease ease, float t) => ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t);
    }
}
