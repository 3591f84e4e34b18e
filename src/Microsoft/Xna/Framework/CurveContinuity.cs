namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Smooth is 0 and Step is 1.
	/// </summary>
	public enum CurveContinuity
	{
		/// <summary>
		/// A smooth curve.
		/// </summary>
		Smooth,
		/// <summary>
		/// A curve that outputs values from the last control point until reaching a new control point.
		/// </summary>
		Step
	};
}
