/*
 * Tests DrawingItem through its public members: primitive creation per type, point and boundary
 * calculation, laser spot filling, adding, removing, finding and overlap, moving, visibility,
 * areas, status mapping, property grid rows and a BinaryFormatter round trip. Every item comes
 * from one constructor call with fixed colors, so only the type and the corners vary.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CommonTypesParms;
using DrawingItems;
using LicenseOptions;
using Xunit;

namespace DrawingItems.Tests
{
	public class DrawingItemTests
	{
		static DrawingItem Make(drawingPrimitiveTypes type, float x0, float y0, float x1, float y1)
		{
			return new DrawingItem(type, new PointF(x0, y0), new PointF(x1, y1), Color.Blue, Color.Green, Color.Red, Color.Red, 2);
		}

		/// <summary>
		/// The item starts at (size, size) and ends at (0, 0), so each filled item is drawn dragged
		/// backwards, and its boundaries must still come out in order.
		/// </summary>
		static DrawingItem Filled(drawingPrimitiveTypes type, float size)
		{
			DrawingItem item = Make(type, size, size, 0, 0);
			item.FillInLaserSpots(1.5f, 2, Color.Red, Color.Red, 1, 10, 1);
			return item;
		}

		/// <summary>
		/// Checks each spot's center and radii against the primitive's own inside test, the rule
		/// that filling is expected to keep.
		/// </summary>
		static void AssertSpotsInside(DrawingItem item)
		{
			foreach(DrawingPrimitive spot in item.LaserSpots)
			{
				Assert.True(item.Primitive.LaserSpotIsInside(spot.CenterPoint.X, spot.CenterPoint.Y, spot.Radius, spot.OuterRadius));
			}
		}

		/// <summary>
		/// irSpot is built as a Circle class, yet the primitive still reports irSpot as its Type.
		/// </summary>
		[Theory]
		[InlineData(drawingPrimitiveTypes.freehand, "Freehand")]
		[InlineData(drawingPrimitiveTypes.circle, "Circle")]
		[InlineData(drawingPrimitiveTypes.irSpot, "Circle")]
		[InlineData(drawingPrimitiveTypes.rectangle, "Rectangle")]
		[InlineData(drawingPrimitiveTypes.sausageline, "SausageLine")]
		public void TypedConstructorCreatesEachPrimitive(drawingPrimitiveTypes type, string className)
		{
			DrawingItem item = Make(type, 0, 0, 10, 10);
			Assert.Equal("DrawingPrimitives." + className, item.Primitive.GetType().FullName);
			Assert.Equal(type, item.Primitive.Type);
		}

		[Fact]
		public void LicenseOptionsGivesNullForWhatItCannotFind()
		{
			licenseOptions options = new licenseOptions((int)LayersCalled.drawingItems);
			// The assembly loads but has no such type, so GetType gives null; the second call
			// names an assembly that does not exist, so Load throws FileNotFoundException. Both
			// calls yield null.
			Assert.Null(options.CreateLateBoundInstance("DrawingPrimitives", "DrawingPrimitives.Triangle"));
			Assert.Null(options.CreateLateBoundInstance("NoSuchPrimitives", "NoSuchPrimitives.Freehand"));
		}

		[Fact]
		public void CircleAndRectangleCalculateTheirPoints()
		{
			DrawingItem circle = Make(drawingPrimitiveTypes.circle, 30, 20, 0, 0);
			Assert.Equal(new PointF(15, 10), circle.Primitive.CenterPoint);
			Assert.Equal(10, circle.Primitive.Radius);
			Assert.Equal(360, circle.Primitive.NumberPoints);
			Assert.Equal(5, circle.Primitive.StartBoundary.X, 3);
			Assert.Equal(25, circle.Primitive.EndBoundary.X, 3);
			// The 360-point polygon falls just short of π·100, so the check uses zero decimals.
			Assert.Equal(Math.PI * 100, circle.CutArea, 0);

			DrawingItem rectangle = Make(drawingPrimitiveTypes.rectangle, 30, 20, 0, 0);
			Assert.Equal(4, rectangle.Primitive.NumberPoints);
			// The rectangle is dragged from (30, 20) to (0, 0), yet the boundaries come back as
			// the top-left and bottom-right corners.
			Assert.Equal(new PointF(0, 0), rectangle.Primitive.StartBoundary);
			Assert.Equal(new PointF(30, 20), rectangle.Primitive.EndBoundary);
			Assert.Equal(600, rectangle.CutArea);
		}

		[Fact]
		public void FreehandDrawnPointByPoint()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.freehand, 2, 2, 2, 2);
			foreach(PointF p in new PointF[] { new PointF(3, 2), new PointF(12, 2), new PointF(12, 12), new PointF(2, 12) })
			{
				item.Primitive.AddPoint(p);
			}
			// (3, 2) lies 1 from the start point (2, 2) and is filtered out, leaving the start and
			// three corners.
			Assert.Equal(4, item.Primitive.NumberPoints);
			item.Primitive.RecalcBoundaries();
			item.Primitive.CalcCutArea();
			Assert.Equal(new PointF(2, 2), item.Primitive.StartBoundary);
			Assert.Equal(new PointF(12, 12), item.Primitive.EndBoundary);
			// The cut area is that of the 10 by 10 outline.
			Assert.Equal(100, item.CutArea);
		}

		[Fact]
		public void FillInLaserSpotsFillsRectangleAndCircle()
		{
			DrawingItem rectangle = Filled(drawingPrimitiveTypes.rectangle, 20);
			Assert.Equal(16, rectangle.NumberLaserSpots);
			AssertSpotsInside(rectangle);

			DrawingItem circle = Filled(drawingPrimitiveTypes.circle, 40);
			Assert.Equal(69, circle.NumberLaserSpots);
			AssertSpotsInside(circle);
		}

		[Fact]
		public void FillInLaserSpotsAlongSausageLine()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.sausageline, 0, 0, 22, 0);
			item.Primitive.AddPoint(new PointF(22, 0));
			item.FillInLaserSpots(1.5f, 2, Color.Red, Color.Red, 1, 10, 1);
			// The test expects centers at 0, 4, …, 20, four apart, which is twice the outer radius
			// of 2, so a sixth spot at 24 would pass the line's end at 22.
			Assert.Equal(6, item.NumberLaserSpots);
			for(int i = 0; i < 6; i++)
			{
				Assert.Equal(4 * i, ((DrawingPrimitive)item.LaserSpots[i]).CenterPoint.X, 3);
			}
			// SausageLine gives 2·22 = 44, and the spot radius 1.5 turns that into 66.
			Assert.Equal(22 * 3, item.CalcCaptureArea(), 3);
			Assert.Equal(item.CaptureArea, item.Area);
			// (11, 3) lies 3 from the line, beyond the radius 1.5, so the spot is refused.
			Assert.False(item.AddLaserSpot(11, 3, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, false));
		}

		[Fact]
		public void AddLaserSpotChecksInsideAndOverlap()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			// The last argument turns the overlap check on or off: (12, 10) is 2 from (10, 10), so
			// it is refused with the check and taken without it.
			Assert.True(item.AddLaserSpot(10, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, true));
			Assert.False(item.AddLaserSpot(30, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, false));
			Assert.False(item.AddLaserSpot(12, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, true));
			Assert.True(item.AddLaserSpot(12, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, false));

			DrawingPrimitive spot = new DrawingPrimitive();
			spot.CenterPoint = new PointF(10, 11);
			spot.Radius = 1.5f;
			spot.OuterRadius = 2;
			// The prebuilt spot at (10, 11) overlaps the others and is refused; moved to (5, 5),
			// it is taken as the third spot.
			Assert.False(item.AddLaserSpot(spot, true));
			spot.CenterPoint = new PointF(5, 5);
			Assert.True(item.AddLaserSpot(spot, true));
			Assert.Equal(new PointF(5, 5), ((DrawingPrimitive)item.LaserSpots[2]).CenterPoint);
			Assert.Equal(3, item.NumberLaserSpots);
		}

		[Fact]
		public void LaserSpotsStopAtThirtyThousand()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			// (50, 50) is outside the 20 by 20 rectangle yet is still created, so CreateLaserSpot
			// takes no inside test; the loop stops once creation fails.
			Assert.True(item.CreateLaserSpot(50, 50, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1));
			while(item.CreateLaserSpot(10, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1))
			{
			}
			Assert.Equal(30000, item.NumberLaserSpots);
			// At the cap, both AddLaserSpot forms fail, even without the overlap check.
			Assert.False(item.AddLaserSpot(10, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, false));
			Assert.False(item.AddLaserSpot((DrawingPrimitive)item.LaserSpots[1], false));
		}

		[Fact]
		public void RemoveLaserSpots()
		{
			DrawingItem item = Filled(drawingPrimitiveTypes.rectangle, 20);
			// The full count of 16 is refused, while 4 leaves four spots.
			Assert.False(item.RemoveLaserSpots(16));
			Assert.True(item.RemoveLaserSpots(4));
			Assert.Equal(4, item.NumberLaserSpots);

			// Indexes -1 and 4 are outside the four spots, so both calls fail without removing
			// anything.
			Assert.False(item.RemoveLaserSpot(-1));
			Assert.False(item.RemoveLaserSpot(4));
			Assert.True(item.RemoveLaserSpot(0));
			Assert.Equal(3, item.LaserSpots.Count);
			// The capture area follows removal: three spots of π·1.5² each.
			Assert.Equal(3 * 1.5f * 1.5f * 3.1415926536f, item.CaptureArea, 3);

			Assert.True(item.RemoveAllLaserSpots());
			Assert.Equal(0, item.NumberLaserSpots);
			Assert.Equal(0, item.CaptureArea);
		}

		[Fact]
		public void FindLaserSpotNearPointAndOverlap()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			item.CreateLaserSpot(5, 5, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1);
			item.CreateLaserSpot(10, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1);
			// (11, 10.5) lies about 1.12 from (10, 10), within the 1.5 radius, so index 1 is
			// found. (7, 7) lies about 2.83 and 4.24 from the two spots, so nothing is found.
			Assert.Equal(1, item.FindLaserSpotIndexNearPoint(new PointF(11, 10.5f)));
			Assert.Equal(-1, item.FindLaserSpotIndexNearPoint(new PointF(7, 7)));
			// With the spot at (5, 5), a center at distance 2 overlaps and one at distance 3 does
			// not.
			Assert.True(item.LaserSpotOverlap(7, 5, 1));
			Assert.False(item.LaserSpotOverlap(8, 5, 1));
		}

		/// <summary>
		/// Each case puts the second unit spot 1.5 from the first, since 0.9² + 1.2² = 1.5², so all
		/// three expect one value; 0.75 is half that distance over radius 1.
		/// </summary>
		[Theory]
		[InlineData(1.5f, 0)]
		[InlineData(0, 1.5f)]
		[InlineData(0.9f, 1.2f)]
		public void CalculateLaserSpotOverlapArea(float x, float y)
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			item.CreateLaserSpot(0, 0, 1, 1, Color.Red, Color.Red, 1, 10, 1);
			item.CreateLaserSpot(x, y, 1, 1, Color.Red, Color.Red, 1, 10, 1);
			Assert.Equal(0.5 * Math.Sqrt(1 - 0.75 * 0.75), item.CalculateLaserSpotOverlapArea((DrawingPrimitive)item.LaserSpots[0], (DrawingPrimitive)item.LaserSpots[1]), 4);
		}

		[Fact]
		public void AdjustPointsAndSpotsThenVisibleAndInArea()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			item.AddLaserSpot(10, 10, 1.5f, 2, Color.Red, Color.Red, 1, 10, 1, false);
			// Shifts the outline, its boundaries and the spots by (100, 50): the corner (20, 0)
			// moves to (120, 50) and the spot to (110, 60).
			item.AdjustPointsAndSpots(100, 50);
			Assert.Equal(new PointF(100, 50), item.Primitive.StartBoundary);
			Assert.Equal(new PointF(120, 70), item.Primitive.EndBoundary);
			Assert.Equal(new PointF(120, 50), (PointF)item.Primitive.Points[1]);
			Assert.Equal(new PointF(110, 60), ((DrawingPrimitive)item.LaserSpots[0]).CenterPoint);

			Assert.True(item.ItemIsVisible(100, 50, 10, 10));
			// The area from (10, 10) ends at 30, short of the item, which starts at 100.
			Assert.False(item.ItemIsVisible(10, 10, 20, 20));
			// The 10 by 10 area from (90, 40) reaches exactly the corner (100, 50), so touching
			// counts; from x = 121 it starts past the right edge at 120.
			Assert.True(item.ItemIsInArea(90, 40, 10, 10));
			Assert.False(item.ItemIsInArea(121, 40, 10, 10));

			// dragged from bottom-right to top-left: the start boundary exceeds the end boundary
			item = Make(drawingPrimitiveTypes.freehand, 100, 100, 50, 50);
			Assert.True(item.ItemIsVisible(105, 105, 20, 20));
			Assert.True(item.ItemIsInArea(95, 95, 10, 10));
		}

		[Fact]
		public void AreasOfARectangle()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			// Before any spot, Area is 0; after filling, it equals the 400 cut area of the 20 by
			// 20 rectangle. On the sausage line, Area equals the capture area.
			Assert.Equal(0, item.Area);
			item.FillInLaserSpots(1.5f, 2, Color.Red, Color.Red, 1, 10, 1);
			// Sixteen spots of radius 1.5 give 16·π·1.5².
			Assert.Equal(16 * 1.5f * 1.5f * 3.1415926536f, item.CalcCaptureArea(), 3);
			Assert.Equal(item.CalcCaptureArea(), item.CaptureArea);
			Assert.Equal(400, item.Area);
		}

		[Fact]
		public void CaptureAndCutStatusAsShown()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			Assert.Equal(ItemCaptureStatus.noattempt, item.CaptureStatus1);
			Assert.Equal(ItemCutStatus.noattempt, item.CutStatus1);
			// capture and cut map to the incomplete states, while captured and cutcomplete map to
			// the finished ones.
			item.CaptureStatus = drawingItemStatus.capture;
			item.CutStatus = drawingItemStatus.cut;
			Assert.Equal(ItemCaptureStatus.captureincomplete, item.CaptureStatus1);
			Assert.Equal(ItemCutStatus.cutincomplete, item.CutStatus1);
			item.CaptureStatus = drawingItemStatus.captured;
			item.CutStatus = drawingItemStatus.cutcomplete;
			Assert.Equal(ItemCaptureStatus.captured, item.CaptureStatus1);
			Assert.Equal(ItemCutStatus.cut, item.CutStatus1);
		}

		[Fact]
		public void PropertyGridRowsInOrder()
		{
			DrawingItem item = Make(drawingPrimitiveTypes.rectangle, 0, 0, 20, 20);
			// Sort() with no arguments reuses the names order stored by the converter, so the rows
			// keep its order.
			PropertyDescriptorCollection rows = TypeDescriptor.GetConverter(item).GetProperties(item).Sort(); // as a PropertyGrid sorts them
			string[] names = new string[rows.Count];
			for(int i = 0; i < rows.Count; i++)
			{
				names[i] = rows[i].DisplayName;
			}
			Assert.Equal(new string[] { "Item Area", "LCM Only item", "Item Capture Area", "Item Cut Area", "Capture Status", "Cut Status" }, names);
			// Row 3 is Item Cut Area, and the 20 by 20 rectangle cuts 400.
			Assert.Equal(400f, rows[3].GetValue(item));
		}

		[Fact]
		public void SavedAndLoadedWithBinaryFormatter()
		{
			DrawingItem item = Filled(drawingPrimitiveTypes.circle, 40);
			MemoryStream stream = new MemoryStream();
			// The stream is rewound before deserializing; the loaded copy must keep the Circle
			// subclass, every point, the cut area and the spots in their order.
			new BinaryFormatter().Serialize(stream, item);
			stream.Position = 0;
			DrawingItem loaded = (DrawingItem)new BinaryFormatter().Deserialize(stream);
			Assert.Equal("DrawingPrimitives.Circle", loaded.Primitive.GetType().FullName);
			Assert.Equal(item.Primitive.Points, loaded.Primitive.Points);
			Assert.Equal(item.CutArea, loaded.CutArea);
			Assert.Equal(69, loaded.LaserSpots.Count);
			Assert.Equal(((DrawingPrimitive)item.LaserSpots[5]).CenterPoint, ((DrawingPrimitive)loaded.LaserSpots[5]).CenterPoint);
		}
	}
}
