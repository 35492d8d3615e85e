/*
 * Destroys a game object or component.
 */
using UnityEngine;

namespace Garlalor.Utils
{
    public static class PlatformUtil
    {
        public static void DestroyObject(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
