// Stand-in for the fish game's native plug-in FishRbDll and its wrapper class: a handle per caller and
// the 2D rotation the steering code asks of it (a vector turned counter-clockwise by degrees, written
// into a three-float buffer).
using System;
using System.Threading;
using UnityEngine;

public static class FishRbDll_Wrapper
{
    static long s_next;

    public static IntPtr CreateInstance()
    {
        return new IntPtr(Interlocked.Increment(ref s_next));
    }

    public static void DisposeInstance(IntPtr instance)
    {
    }

    public static void fishDLL_VRotate2D(IntPtr instance, float degrees, Vector3 v, float[] result)
    {
        double r = degrees * Math.PI / 180.0;
        double c = Math.Cos(r), s = Math.Sin(r);
        result[0] = (float)(c * v.x - s * v.y);
        result[1] = (float)(s * v.x + c * v.y);
        result[2] = v.z;
    }
}
