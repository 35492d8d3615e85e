/*
 * Easing curves for Garlalor animations: Linear, Spring, then Out, In and InOut variants of each
 * curve family from Quad through Back.
 */
namespace Garlalor.Utils.Animation
{
    public enum AnimEaseType
    {
        Linear,
        Spring,
        /// <summary>
        /// Within each family the order is Out, In, InOut, so the underlying values follow that
        /// sequence rather than In first.
        /// </summary>
        QuadEaseOut,
        QuadEaseIn,
        QuadEaseInOut,
        ExpoEaseOut,
        ExpoEaseIn,
        ExpoEaseInOut,
        CubicEaseOut,
        CubicEaseIn,
        CubicEaseInOut,
        QuartEaseOut,
        QuartEaseIn,
        QuartEaseInOut,
        QuintEaseOut,
        QuintEaseIn,
        QuintEaseInOut,
        CircEaseOut,
        CircEaseIn,
        CircEaseInOut,
        SineEaseOut,
        SineEaseIn,
        SineEaseInOut,
        ElasticEaseOut,
        ElasticEaseIn,
        ElasticEaseInOut,
        BounceEaseOut,
        BounceEaseIn,
        BounceEaseInOut,
        BackEaseOut,
        BackEaseIn,
        BackEaseInOut
    }
}
