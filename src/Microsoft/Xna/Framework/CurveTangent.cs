namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Flat 0, Linear 1, Smooth 2.
    /// </summary>
    public enum CurveTangent
    {
        /// <summary>
        /// The curve will flatten out at the point if the points before
        /// and after are both above or below this one, or it will curve towards
        /// the next point otherwise.
        /// </summary>
        Flat,
        /// <summary>
        /// The curve will be linear towards the connecting point
        /// </summary>
        Linear,
        /// <summary>
        /// Just a smooth curve 'hitting' the point. 
        /// </summary>
        Smooth
    };
}
