/*
 * The half extents of an orthographic camera's view in world units, and the orthographic size a
 * camera scale of 1 stands for.
 */
using UnityEngine;

namespace Garlalor.Utils
{
    public static class CameraUtil
    {
        public const float DefaultOrthographicSize = 10f;

        public static float GetCameraHalfWidth(this Camera camera)
        {
            return camera.orthographicSize * camera.aspect;
        }

        public static float GetCameraHalfHeight(this Camera camera)
        {
            return camera.orthographicSize;
        }
    }
}
