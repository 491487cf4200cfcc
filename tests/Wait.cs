using System;
using System.Diagnostics;
using System.Threading;

static class Wait
{
    // Polls the condition for up to five seconds, so that a slow machine still sees a run-out.
    public static bool Until(Func<bool> condition)
    {
        var waited = Stopwatch.StartNew();
        while (!condition())
        {
            if (waited.ElapsedMilliseconds > 5000)
                return false;
            Thread.Sleep(5);
        }
        return true;
    }
}
