/*
 * Signature of an easing function: given start, end and a progress value, it returns a float.
 */
namespace Garlalor.Utils.Animation
{
    public delegate float Easing( float start, float end, float value );
}
