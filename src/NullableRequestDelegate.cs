/*
 * Fallback for request types without a handler. It reports false for NeedPlayerToHandle and does
 * nothing when handling, so RequestMessage can always call its delegate without a null check.
 */
using UnityEngine;

public class NullableRequestDelegate : IRequestDelegate
{
    #region Constructor
    public NullableRequestDelegate()
    {

    }
    #endregion

    #region Public Properties
    public bool NeedPlayerToHandle
    {
        get 
        {
            return false;
        }
    }
    #endregion

    #region Public Methods
    public void HandleRequest(RequestMessage message)
    {
        // Do nothing
    }
    #endregion
}
