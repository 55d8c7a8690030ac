/*
 * Turns the box spanned by the two boundaries into a 360-point circle, one point per degree, then
 * recomputes the boundaries and cut area from those points.
 */
using System;
using System.Drawing;
using DrawingItems;

namespace DrawingPrimitives
{
	/// <summary>
	/// A circle inscribed in the box that StartBoundary and EndBoundary span.
	/// </summary>
	[Serializable]
	public class Circle : DrawingPrimitive
	{
		public override void CalculatePoints()
		{
			float width = Math.Abs(EndBoundary.X - StartBoundary.X);
			float height = Math.Abs(EndBoundary.Y - StartBoundary.Y);
			CenterPoint.X = Math.Min(StartBoundary.X, EndBoundary.X) + width / 2;
			CenterPoint.Y = Math.Min(StartBoundary.Y, EndBoundary.Y) + height / 2;
			// A 30 by 20 box, drawn either way, gives center (15, 10) and radius 10; the
			// boundaries then follow the points, so X runs from 5 to 25.
			Radius = Math.Min(width, height) / 2;
			Points.Clear();
			for(int i = 0; i < 360; i++)
			{
				double angle = i * Math.PI / 180;
				Points.Add(new PointF((float)(CenterPoint.X + Radius * Math.Cos(angle)), (float)(CenterPoint.Y + Radius * Math.Sin(angle))));
			}
			RecalcBoundaries();
			CalcCutArea();
		}
	}
}
