/*
 * How an animation repeats: play once, restart, or reverse back and forth.
 */
namespace Garlalor.Utils.Animation
{
    public enum AnimLoopType
    {
        Once,
        Loop,
        PingPong
    }
}
