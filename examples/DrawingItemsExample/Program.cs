/*
 * Builds a rectangle, a circle, a freehand outline and a sausage line through one helper, adding
 * the points of the last two by hand. It then fills each item with laser spots and prints its spot
 * count and areas. It ends by listing the circle's properties through the type converter that
 * TypeDescriptor finds for it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CommonTypesParms;
using DrawingItems;

namespace DrawingItemsExample
{
	/// <summary>
	/// Draws one item of each kind, fills it with laser spots and prints its areas,
	/// then the property grid's rows of one item.
	/// </summary>
	class Program
	{
		static DrawingItem Make(drawingPrimitiveTypes type, PointF pStart, PointF pEnd)
		{
			return new DrawingItem(type, pStart, pEnd, Color.Blue, Color.Green, Color.Red, Color.Red, 2);
		}

		static void Main()
		{
			DrawingItem rectangle = Make(drawingPrimitiveTypes.rectangle, new PointF(0, 0), new PointF(40, 30));
			DrawingItem circle = Make(drawingPrimitiveTypes.circle, new PointF(0, 0), new PointF(40, 40));
			DrawingItem freehand = Make(drawingPrimitiveTypes.freehand, new PointF(0, 0), new PointF(0, 0));
			foreach(PointF p in new PointF[] { new PointF(1, 0), new PointF(40, 0), new PointF(40, 40), new PointF(20, 20), new PointF(0, 40) })
			{
				freehand.Primitive.AddPoint(p); // (1, 0) is nearer than 2 pixels to (0, 0) and is dropped
			}
			// Adding points one by one leaves the boundaries and cut area as they were, so both
			// are recomputed here, boundaries first, in the same order Circle.CalculatePoints
			// uses.
			freehand.Primitive.RecalcBoundaries();
			freehand.Primitive.CalcCutArea();
			DrawingItem sausageline = Make(drawingPrimitiveTypes.sausageline, new PointF(0, 0), new PointF(0, 0));
			sausageline.Primitive.AddPoint(new PointF(30, 0));
			sausageline.Primitive.AddPoint(new PointF(30, 40));

			foreach(DrawingItem item in new DrawingItem[] { rectangle, circle, freehand, sausageline })
			{
				item.FillInLaserSpots(1.5f, 2, Color.Red, Color.Red, 50, 10, 100);
				Console.WriteLine("{0,-12} spots {1,3}  capture area {2,8:F1}  cut area {3,8:F1}  area {4,8:F1}",
					item.Primitive.Type, item.NumberLaserSpots, item.CalcCaptureArea(), item.CutArea, item.Area);
			}

			Console.WriteLine();
			// No Sort call here, so the rows print in the order the converter returns them.
			foreach(PropertyDescriptor row in TypeDescriptor.GetConverter(circle).GetProperties(circle))
			{
				Console.WriteLine("{0,-18} {1}", row.DisplayName, row.GetValue(circle));
			}
		}
	}
}
