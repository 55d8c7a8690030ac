using System;
using System.Drawing;
using DrawingItems;

namespace DrawingPrimitives
{
	/// <summary>
	/// A line drawn point by point and captured by a line of laser spots.
	/// </summary>
	[Serializable]
	public class SausageLine : Freehand
	{
		/// <summary>
		/// A spot is inside when its center lies within radius of a segment of the line.
		/// </summary>
		public override bool LaserSpotIsInside(float x, float y, float radius, float outerRadius)
		{
			// Needs at least one point.
			PointF pointA = (PointF)Points[0];
			// Starting at 0 makes the first segment a single point, so a one-point line still
			// tests distance to it.
			for(int i = 0; i < Points.Count; i++)
			{
				PointF pointB = (PointF)Points[i];
				double dx = pointB.X - pointA.X;
				double dy = pointB.Y - pointA.Y;
				double length = dx * dx + dy * dy;
				// Clamping t to 0..1 keeps the nearest point on the segment, not its extension; a
				// zero-length segment uses its end.
				double t = (length == 0) ? 0 : Math.Max(0, Math.Min(1, ((x - pointA.X) * dx + (y - pointA.Y) * dy) / length));
				double ex = pointA.X + t * dx - x;
				double ey = pointA.Y + t * dy - y;
				if(ex * ex + ey * ey <= radius * radius)
				{
					return true;
				}
				pointA = pointB;
			}
			return false;
		}

		/// <summary>
		/// Twice the length of the line: times the spot radius, the captured area.
		/// </summary>
		public override float CalcCaptureArea()
		{
			double length = 0;
			for(int i = 1; i < Points.Count; i++)
			{
				PointF pointA = (PointF)Points[i - 1];
				PointF pointB = (PointF)Points[i];
				length += Math.Sqrt((pointB.X - pointA.X) * (pointB.X - pointA.X) + (pointB.Y - pointA.Y) * (pointB.Y - pointA.Y));
			}
			return (float)(2 * length);
		}
	}
}
