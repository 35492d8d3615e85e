/*
 * Raises the Update, FixedUpdate and OnDrawGizmos callbacks of this component as events that any
 * object can subscribe to; each event fires only while it has subscribers.
 */
using UnityEngine;
using System;

public class UnityRuntime : AutoMonoSingleton<UnityRuntime>
{
    public event Action OnUnityUpdate;
    public event Action OnUnityFixedUpdate;
    public event Action OnUnityDrawGizmos;

    private void FixedUpdate()
    {
        if (OnUnityFixedUpdate != null)
        {
            OnUnityFixedUpdate();
        }
    }

    private void Update()
    {
        if (OnUnityUpdate != null)
        {
            OnUnityUpdate();
        }
    }

    private void OnDrawGizmos()
    {
        if (OnUnityDrawGizmos != null)
        {
            OnUnityDrawGizmos();
        }
    }
}
