using System;
using System.Drawing;
using DrawingItems;

namespace DrawingPrimitives
{
	/// <summary>
	/// An outline drawn point by point.
	/// </summary>
	[Serializable]
	public class Freehand : DrawingPrimitive
	{
		/// <summary>
		/// Adds the point unless it is closer than pixelFilterDistance to the last point.
		/// </summary>
		public override void AddPoint(PointF p)
		{
			// The first point is always kept; later ones are compared only with the last kept
			// point.
			if(Points.Count > 0 && NewPointLessThanFilterDistance(p, (PointF)Points[Points.Count - 1]))
			{
				return;
			}
			Points.Add(p);
		}
	}
}
