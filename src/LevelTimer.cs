/*
 * Times levels with a Stopwatch that starts in Awake and is reached through
 * Singleton<LevelTimer>.Instance. StartTimer restarts from zero, Stop returns the elapsed
 * milliseconds and clears them, and Reset clears them without returning anything.
 */
using System.Diagnostics;

public class LevelTimer : Singleton<LevelTimer>
{
    private Stopwatch timer;

    protected LevelTimer() { }

    void Awake()
    {
        timer = new Stopwatch();
        timer.Start();
    }

    public void StartTimer()
    {
        timer.Reset();
        timer.Start();
    }

    public void Pause()
    {
        timer.Stop();
    }

    public void Resume()
    {
        timer.Start();
    }

    public float GetTimePassed()
    {
        return timer.ElapsedMilliseconds;
    }

    public float Stop()
    {
        timer.Stop();
        float result = timer.ElapsedMilliseconds;

        timer.Reset();

        return result;
    }

    public void Reset()
    {
        timer.Stop();
        timer.Reset();
    }
}
