using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out one WaitForSeconds per duration, so coroutines do not allocate a new one at every
/// wait. A negative duration waits one frame.
/// </summary>
public static class YieldInstructionCache
{
    private static readonly Dictionary<float, WaitForSeconds> timeInterval = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds WaitForSeconds(float seconds)
    {
        WaitForSeconds wfs;
        if (!timeInterval.TryGetValue(seconds, out wfs))
        {
            wfs = new WaitForSeconds(seconds);
            timeInterval.Add(seconds, wfs);
        }
        return wfs;
    }
}
