// Stand-in for the common "Easings" static class (outside code no registry serves): the easing curves themselves, written from their callers.
using System;

/// <summary>
/// Easing curves over a progress p in [0,1]; each maps 0 to 0 and 1 to 1 (Back and Elastic overshoot in between).
/// Callers: <c>Easings.Interpolate(t, Easings.Functions.X)</c>.
/// </summary>
public static class Easings
{
    public enum Functions
    {
        Linear,
        QuadraticEaseIn, QuadraticEaseOut, QuadraticEaseInOut,
        CubicEaseIn, CubicEaseOut, CubicEaseInOut,
        QuarticEaseIn, QuarticEaseOut, QuarticEaseInOut,
        QuinticEaseIn, QuinticEaseOut, QuinticEaseInOut,
        SineEaseIn, SineEaseOut, SineEaseInOut,
        CircularEaseIn, CircularEaseOut, CircularEaseInOut,
        ExponentialEaseIn, ExponentialEaseOut, ExponentialEaseInOut,
        ElasticEaseIn, ElasticEaseOut, ElasticEaseInOut,
        BackEaseIn, BackEaseOut, BackEaseInOut,
        BounceEaseIn, BounceEaseOut, BounceEaseInOut
    }

    const double HalfPi = Math.PI / 2.0;

    public static float Interpolate(float p, Functions function)
    {
        double x = p;
        switch (function)
        {
            case Functions.QuadraticEaseIn: return (float)PowIn(x, 2);
            case Functions.QuadraticEaseOut: return (float)PowOut(x, 2);
            case Functions.QuadraticEaseInOut: return (float)PowInOut(x, 2);
            case Functions.CubicEaseIn: return (float)PowIn(x, 3);
            case Functions.CubicEaseOut: return (float)PowOut(x, 3);
            case Functions.CubicEaseInOut: return (float)PowInOut(x, 3);
            case Functions.QuarticEaseIn: return (float)PowIn(x, 4);
            case Functions.QuarticEaseOut: return (float)PowOut(x, 4);
            case Functions.QuarticEaseInOut: return (float)PowInOut(x, 4);
            case Functions.QuinticEaseIn: return (float)PowIn(x, 5);
            case Functions.QuinticEaseOut: return (float)PowOut(x, 5);
            case Functions.QuinticEaseInOut: return (float)PowInOut(x, 5);
            case Functions.SineEaseIn: return (float)(1.0 - Math.Cos(x * HalfPi));
            case Functions.SineEaseOut: return (float)Math.Sin(x * HalfPi);
            case Functions.SineEaseInOut: return (float)(0.5 * (1.0 - Math.Cos(x * Math.PI)));
            case Functions.CircularEaseIn: return (float)CircIn(x);
            case Functions.CircularEaseOut: return (float)(1.0 - CircIn(1.0 - x));
            case Functions.CircularEaseInOut: return (float)InOut(x, CircIn);
            case Functions.ExponentialEaseIn: return (float)ExpoIn(x);
            case Functions.ExponentialEaseOut: return (float)(1.0 - ExpoIn(1.0 - x));
            case Functions.ExponentialEaseInOut: return (float)InOut(x, ExpoIn);
            case Functions.ElasticEaseIn: return (float)ElasticIn(x);
            case Functions.ElasticEaseOut: return (float)(1.0 - ElasticIn(1.0 - x));
            case Functions.ElasticEaseInOut: return (float)InOut(x, ElasticIn);
            case Functions.BackEaseIn: return (float)BackIn(x);
            case Functions.BackEaseOut: return (float)(1.0 - BackIn(1.0 - x));
            case Functions.BackEaseInOut: return (float)InOut(x, BackIn);
            case Functions.BounceEaseIn: return (float)(1.0 - BounceOut(1.0 - x));
            case Functions.BounceEaseOut: return (float)BounceOut(x);
            case Functions.BounceEaseInOut: return (float)(x < 0.5 ? 0.5 * (1.0 - BounceOut(1.0 - 2.0 * x)) : 0.5 + 0.5 * BounceOut(2.0 * x - 1.0));
            default: return p; // Linear
        }
    }

    static double PowIn(double x, int n) { return Math.Pow(x, n); }
    static double PowOut(double x, int n) { return 1.0 - Math.Pow(1.0 - x, n); }
    static double PowInOut(double x, int n) { return InOut(x, v => Math.Pow(v, n)); }

    /// <summary>Runs an ease-in curve on the first half and its mirror on the second half.</summary>
    static double InOut(double x, Func<double, double> easeIn)
    {
        return x < 0.5 ? 0.5 * easeIn(2.0 * x) : 1.0 - 0.5 * easeIn(2.0 - 2.0 * x);
    }

    /// <summary>
    /// Values under the root are clamped to 0, so any x beyond ±1 gives 1 in this stub; the common
    /// Easings class takes the root of 1 - x * x as it is and gives NaN there.
    /// </summary>
    static double CircIn(double x) { return 1.0 - Math.Sqrt(Math.Max(0.0, 1.0 - x * x)); }
    static double ExpoIn(double x) { return x <= 0.0 ? 0.0 : Math.Pow(2.0, 10.0 * (x - 1.0)); }
    static double ElasticIn(double x) { return Math.Sin(13.0 * HalfPi * x) * Math.Pow(2.0, 10.0 * (x - 1.0)); }
    static double BackIn(double x) { return x * x * x - x * Math.Sin(x * Math.PI); }

    static double BounceOut(double x)
    {
        const double n = 7.5625, d = 2.75;
        if (x < 1.0 / d) return n * x * x;
        if (x < 2.0 / d) { x -= 1.5 / d; return n * x * x + 0.75; }
        if (x < 2.5 / d) { x -= 2.25 / d; return n * x * x + 0.9375; }
        x -= 2.625 / d;
        return n * x * x + 0.984375;
    }
}
