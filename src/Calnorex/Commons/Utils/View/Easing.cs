/*
 * Each curve first reshapes the progress t into an amount, 0 at t=0 and 1 at t=1, and then Lerp
 * moves that far from from toward to. The Float curves are the source. The Vector3 class reuses
 * them by running one on 0..1 and scaling the vector difference, so every axis moves by the same
 * amount. EaseByType maps the EaseType names to curves so a curve can be chosen by a string, and
 * Tween clamps t before calling one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Calnorex.Commons.Utils.View
{
    /// <summary>
    /// Easing curves: each takes the progress t (0 to 1) and the values at its start and end, and
    /// gives the value at t. They are found by name in EaseByType, the names of EaseType.
    /// </summary>
    public static class Easing
    {
        /// <summary>
        /// Each member's name is a key of EaseByType, so adding a member needs a matching entry
        /// there.
        /// </summary>
        public enum EaseType
        {
            EaseNone,
            EaseInQuad, EaseOutQuad, EaseInOutQuad,
            EaseInCubic, EaseOutCubic, EaseInOutCubic,
            EaseInQuart, EaseOutQuart, EaseInOutQuart,
            EaseInQuint, EaseOutQuint, EaseInOutQuint,
            EaseInSine, EaseOutSine, EaseInOutSine,
            EaseInExpo, EaseOutExpo, EaseInOutExpo,
            EaseInCirc, EaseOutCirc, EaseInOutCirc
        }

        /// <summary>
        /// The value between from and to at t, which is clamped to 0..1.
        /// </summary>
        public static float Tween(float from, float to, float t, Float.EaseFunction ease)
        {
            // The curves do not clamp t themselves. Called directly with t above 1, EaseInCirc
            // takes the square root of a negative number and gives NaN.
            return ease(Mathf.Clamp01(t), from, to);
        }

        public static UnityEngine.Vector3 Tween(UnityEngine.Vector3 from, UnityEngine.Vector3 to, float t, Vector3.EaseFunction ease)
        {
            return ease(Mathf.Clamp01(t), from, to);
        }

        public static class Float
        {
            public delegate float EaseFunction(float t, float from, float to);

            /// <summary>
            /// Keys come from ToString, so they are exactly the member names, and lookup with the
            /// default comparer is case-sensitive.
            /// </summary>
            public static readonly Dictionary<string, EaseFunction> EaseByType = new Dictionary<string, EaseFunction>
            {
                { EaseType.EaseNone.ToString(), EaseNone },
                { EaseType.EaseInQuad.ToString(), EaseInQuad },
                { EaseType.EaseOutQuad.ToString(), EaseOutQuad },
                { EaseType.EaseInOutQuad.ToString(), EaseInOutQuad },
                { EaseType.EaseInCubic.ToString(), EaseInCubic },
                { EaseType.EaseOutCubic.ToString(), EaseOutCubic },
                { EaseType.EaseInOutCubic.ToString(), EaseInOutCubic },
                { EaseType.EaseInQuart.ToString(), EaseInQuart },
                { EaseType.EaseOutQuart.ToString(), EaseOutQuart },
                { EaseType.EaseInOutQuart.ToString(), EaseInOutQuart },
                { EaseType.EaseInQuint.ToString(), EaseInQuint },
                { EaseType.EaseOutQuint.ToString(), EaseOutQuint },
                { EaseType.EaseInOutQuint.ToString(), EaseInOutQuint },
                { EaseType.EaseInSine.ToString(), EaseInSine },
                { EaseType.EaseOutSine.ToString(), EaseOutSine },
                { EaseType.EaseInOutSine.ToString(), EaseInOutSine },
                { EaseType.EaseInExpo.ToString(), EaseInExpo },
                { EaseType.EaseOutExpo.ToString(), EaseOutExpo },
                { EaseType.EaseInOutExpo.ToString(), EaseInOutExpo },
                { EaseType.EaseInCirc.ToString(), EaseInCirc },
                { EaseType.EaseOutCirc.ToString(), EaseOutCirc },
                { EaseType.EaseInOutCirc.ToString(), EaseInOutCirc }
            };

            public static float EaseNone(float t, float from, float to) { return Lerp(t, from, to); }

            /// <summary>
            /// In raises t to the power: at t=0.5 the quad amount is 0.25, so going from 0 to 10
            /// gives 2.5.
            /// </summary>
            public static float EaseInQuad(float t, float from, float to) { return Lerp(In(t, 2), from, to); }
            /// <summary>
            /// Out mirrors In: 1-(1-0.5)^2 gives 0.75, so the value moves fast at first and slows
            /// toward the end.
            /// </summary>
            public static float EaseOutQuad(float t, float from, float to) { return Lerp(Out(t, 2), from, to); }
            /// <summary>
            /// InOut runs In on the first half and Out on the second, each squeezed into half the
            /// range: t=0.25 gives 0.125 and t=0.75 gives 0.875.
            /// </summary>
            public static float EaseInOutQuad(float t, float from, float to) { return Lerp(InOut(t, 2), from, to); }

            public static float EaseInCubic(float t, float from, float to) { return Lerp(In(t, 3), from, to); }
            public static float EaseOutCubic(float t, float from, float to) { return Lerp(Out(t, 3), from, to); }
            public static float EaseInOutCubic(float t, float from, float to) { return Lerp(InOut(t, 3), from, to); }

            public static float EaseInQuart(float t, float from, float to) { return Lerp(In(t, 4), from, to); }
            public static float EaseOutQuart(float t, float from, float to) { return Lerp(Out(t, 4), from, to); }
            public static float EaseInOutQuart(float t, float from, float to) { return Lerp(InOut(t, 4), from, to); }

            public static float EaseInQuint(float t, float from, float to) { return Lerp(In(t, 5), from, to); }
            public static float EaseOutQuint(float t, float from, float to) { return Lerp(Out(t, 5), from, to); }
            public static float EaseInOutQuint(float t, float from, float to) { return Lerp(InOut(t, 5), from, to); }

            public static float EaseInSine(float t, float from, float to) { return Lerp(1f - Mathf.Cos(t * Mathf.PI / 2f), from, to); }
            public static float EaseOutSine(float t, float from, float to) { return Lerp(Mathf.Sin(t * Mathf.PI / 2f), from, to); }
            public static float EaseInOutSine(float t, float from, float to) { return Lerp((1f - Mathf.Cos(t * Mathf.PI)) / 2f, from, to); }

            /// <summary>
            /// 2^(10(t-1)) is about 0.001 at t=0, not 0, so t=0 is pinned to 0. EaseOutExpo pins
            /// t=1 to 1 for the same reason.
            /// </summary>
            public static float EaseInExpo(float t, float from, float to) { return Lerp(t <= 0f ? 0f : Pow(2f, 10f * (t - 1f)), from, to); }
            public static float EaseOutExpo(float t, float from, float to) { return Lerp(t >= 1f ? 1f : 1f - Pow(2f, -10f * t), from, to); }
            public static float EaseInOutExpo(float t, float from, float to)
            {
                // Splits the range at its midpoint, running the in curve with t doubled on the
                // first half and the out curve on the second. From 0 to 10 at t=0.5 this gives
                // EaseOutExpo(0, 5, 10), which is 5, so the two halves meet.
                return t < 0.5f ? EaseInExpo(t * 2f, from, (from + to) / 2f) : EaseOutExpo(t * 2f - 1f, (from + to) / 2f, to);
            }

            /// <summary>
            /// At t=0.5 the amount is 1-sqrt(0.75), about 0.134.
            /// </summary>
            public static float EaseInCirc(float t, float from, float to) { return Lerp(1f - Mathf.Sqrt(1f - t * t), from, to); }
            public static float EaseOutCirc(float t, float from, float to) { return Lerp(Mathf.Sqrt(1f - (t - 1f) * (t - 1f)), from, to); }
            public static float EaseInOutCirc(float t, float from, float to)
            {
                return t < 0.5f ? EaseInCirc(t * 2f, from, (from + to) / 2f) : EaseOutCirc(t * 2f - 1f, (from + to) / 2f, to);
            }

            private static float Lerp(float amount, float from, float to)
            {
                // Unclamped: an amount outside 0..1 lands outside from..to.
                return from + (to - from) * amount;
            }

            private static float Pow(float x, float power)
            {
                // Computed in double and narrowed to float.
                return (float)System.Math.Pow(x, power);
            }

            private static float In(float t, int power)
            {
                return Pow(t, power);
            }

            private static float Out(float t, int power)
            {
                return 1f - Pow(1f - t, power);
            }

            private static float InOut(float t, int power)
            {
                return t < 0.5f ? In(t * 2f, power) / 2f : 0.5f + Out(t * 2f - 1f, power) / 2f;
            }
        }

        /// <summary>
        /// The curves of Float applied to each axis.
        /// </summary>
        public static class Vector3
        {
            public delegate UnityEngine.Vector3 EaseFunction(float t, UnityEngine.Vector3 from, UnityEngine.Vector3 to);

            /// <summary>
            /// Built when the class is first used, from Float.EaseByType, so both maps hold the
            /// same names.
            /// </summary>
            public static readonly Dictionary<string, EaseFunction> EaseByType = CreateEaseByType();

            /// <summary>
            /// Only these two curves have direct Vector3 methods; the others are reached through
            /// EaseByType.
            /// </summary>
            public static UnityEngine.Vector3 EaseOutQuad(float t, UnityEngine.Vector3 from, UnityEngine.Vector3 to)
            {
                return Apply(Float.EaseOutQuad, t, from, to);
            }

            public static UnityEngine.Vector3 EaseOutCirc(float t, UnityEngine.Vector3 from, UnityEngine.Vector3 to)
            {
                return Apply(Float.EaseOutCirc, t, from, to);
            }

            private static Dictionary<string, EaseFunction> CreateEaseByType()
            {
                var result = new Dictionary<string, EaseFunction>();
                foreach (var pair in Float.EaseByType)
                {
                    Float.EaseFunction ease = pair.Value;
                    // Each lambda captures the curve from its own pass through the loop, so every
                    // entry keeps its own curve.
                    result.Add(pair.Key, (t, from, to) => Apply(ease, t, from, to));
                }
                return result;
            }

            private static UnityEngine.Vector3 Apply(Float.EaseFunction ease, float t, UnityEngine.Vector3 from, UnityEngine.Vector3 to)
            {
                // From (0,0,0) to (10,20,0) with EaseOutQuad at t=0.5, the amount is 0.75, giving
                // (7.5,15,0).
                return from + (to - from) * ease(t, 0f, 1f);
            }
        }
    }
}
