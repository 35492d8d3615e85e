/*
 * Holds one shared time step for UI that ignores game time scaling. Init seeds it, and each Update
 * recomputes it from the real time elapsed since the previous call.
 */
using UnityEngine;

public static class tk2dUITime
{
    static double lastRealTime;
    static float _deltaTime = 1.0f / 60.0f;
    public static float deltaTime
    {
        get { return _deltaTime; }
    }

    public static void Init()
    {
        lastRealTime = Time.realtimeSinceStartup;
        _deltaTime = Time.maximumDeltaTime;
    }

    public static void Update()
    {
        double realTime = Time.realtimeSinceStartup;
        if (Time.timeScale < 0.001f)
        {
            // When paused, the step is the real elapsed time capped at 1/15 s, so a long stall
            // advances animation by at most about 0.067 s.
            _deltaTime = Mathf.Min(1.0f / 15.0f, (float)(realTime - lastRealTime));
        }
        else
        {
            _deltaTime = Time.deltaTime / Time.timeScale;
        }
        lastRealTime = realTime;
    }
}
