using System;
using System.Drawing;
using DrawingItems;

namespace DrawingPrimitives
{
	/// <summary>
	/// A rectangle with its corners at StartBoundary and EndBoundary.
	/// </summary>
	[Serializable]
	public class Rectangle : DrawingPrimitive
	{
		public override void CalculatePoints()
		{
			Points.Clear();
			// The corners go round the outline in order, so neighbours in Points form the edges.
			Points.Add(StartBoundary);
			Points.Add(new PointF(EndBoundary.X, StartBoundary.Y));
			Points.Add(EndBoundary);
			Points.Add(new PointF(StartBoundary.X, EndBoundary.Y));
			RecalcBoundaries();
			CalcCutArea();
		}
	}
}
