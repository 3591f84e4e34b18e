using System.Runtime;


namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Values run 0–4 in declared order, from Constant to Linear. Inserting a member shifts every
	/// later value.
	/// </summary>
	public enum CurveLoopType
	{
		/// <summary>
		/// The curve outputs a constant value before the first control point
		/// and after the last control point.
		/// </summary>
		Constant,
		/// <summary>
		/// The curve cycles back to the first control point when it reaches the last
		/// control point.
		/// </summary>
		Cycle,
		/// <summary>
		/// Similar to cycle, but the Y value of the points is offset by the difference
		/// between the first and last control points.
		/// </summary>
		CycleOffset,
		/// <summary>
		/// The curve alternates between going forward and backward through the
		/// control points.
		/// </summary>
		Oscillate,
		/// <summary>
		/// The curve continues in a linear path when it reaches an end point,
		/// using the tangent of the end point to determine the linear slope.
		/// </summary>
		Linear
	};
}
