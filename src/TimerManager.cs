/*
 * Supplies the frame's delta time twice: gameplay time drops to zero while IsPaused is set, menu
 * time keeps running.
 */
using UnityEngine;

public class TimerManager
{
    public TimerManager()
	{
	}

    public bool IsPaused { get; set; }

    public float GameDeltaTime
    {
        get
        {
            return IsPaused ? 0 : Time.deltaTime;
        }
    }

    public float MenuDeltaTime
    {
        get
        {
            return Time.deltaTime;
        }
    }
}
