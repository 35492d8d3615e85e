/*
 * Callback that rebuilds a given Element2D when asked.
 */
using UnityEngine;

public interface IElement2DDelegate
{
    void RebuildElement( Element2D element );
}
