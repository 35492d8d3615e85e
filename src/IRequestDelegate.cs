/*
 * Handles a RequestMessage and reports whether the player must deal with it.
 */
using UnityEngine;

public interface IRequestDelegate
{
    bool NeedPlayerToHandle { get; }
    void HandleRequest( RequestMessage message );
}
