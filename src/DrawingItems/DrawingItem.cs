/*
 * Keeps one drawn item: a primitive shape created at run time by type name, plus a list of laser
 * spot circles placed on it. The constructor builds the primitive for the requested shape type.
 * Spots are then added one at a time through AddLaserSpot or CreateLaserSpot, or in bulk by
 * FillInLaserSpots, which walks a sausage line's points or tiles the bounding box. Each add and
 * remove sets _NumberLaserSpots to LaserSpots.Count, and the scanning methods use it as the number
 * of non-null entries to visit. Geometry helpers estimate the overlap between spot circles, and
 * the remaining members expose status, colors, areas and ID to a property grid.
 */
using System;
using System.Drawing;
using System.Collections;
using CommonTypesParms;
using FormsUtils;
using LicenseOptions;
using System.ComponentModel;

namespace DrawingItems
{
	[
	Serializable,
	TypeConverter(typeof(PropertiesDeluxeTypeConverter))
	]
	public partial class DrawingItem 
	{
		//laser work item attributes		
        [NonSerialized]
        private string primitivesAssemblyName = "DrawingPrimitives";
        /// <summary>
        /// Each of these names is passed to CreateLateBoundInstance together with
        /// primitivesAssemblyName. They are marked NonSerialized, so serialization skips them, and
        /// only the constructor reads them.
        /// </summary>
        [NonSerialized]
        private string freehandTypeName = "DrawingPrimitives.Freehand";
        [NonSerialized]
        private string circleTypeName = "DrawingPrimitives.Circle";
        [NonSerialized]
        private string rectangleTypeName = "DrawingPrimitives.Rectangle";
        [NonSerialized]
        private string sausagelineTypeName = "DrawingPrimitives.SausageLine";

		/// <summary>
		/// FillInLaserSpots sets this to false before it places any spots.
		/// </summary>
		protected bool _TackingPoints = true;
		protected bool _LcmOnly = false;
		/// <summary>
		/// All three status fields start with the capture and cut flags combined. CaptureStatus1
		/// and CutStatus1 compare these fields to exact values, so a combined value is not matched
		/// as a single flag.
		/// </summary>
		protected drawingItemStatus _Status = drawingItemStatus.capture|drawingItemStatus.cut;
		protected drawingItemStatus _CaptureStatus = drawingItemStatus.capture|drawingItemStatus.cut;
		protected drawingItemStatus _CutStatus = drawingItemStatus.capture|drawingItemStatus.cut;
		/// <summary>
		/// Each add and remove method sets this to LaserSpots.Count. The scans in LaserSpotOverlap,
		/// FindLaserSpotIndexNearPoint and AdjustPointsAndSpots treat it as the number of non-null
		/// entries they must visit.
		/// </summary>
		protected int _NumberLaserSpots = 0;
		/// <summary>
		/// The lineColorPrimitive setter writes this field, but the getter returns
		/// Primitive.LineColor instead.
		/// </summary>
		protected Color _lineColorPrimitive; //Equivalent to Primitive.LineColor
		protected Color _lineColorLaser = Color.Red;
		protected Color _fillColorLaser = Color.Red;
		/// <summary>
		/// Area recomputes this on every read, so the stored value is only the last result.
		/// </summary>
		protected float _Area = 0;
		protected float _CaptureArea = 0;
		protected int _ID = 0;
		/// <summary>
		/// This stays null after the parameterless constructor or when the type matches no branch
		/// below. Most methods dereference it without checking.
		/// </summary>
		public DrawingPrimitive Primitive; 
		/// <summary>
		/// Holds DrawingPrimitive spot circles. The scans step over null entries, and indices are
		/// raw positions in the list.
		/// </summary>
		public ArrayList LaserSpots = new ArrayList();


		#region Construction

        /// <summary>
        /// Leaves Primitive null, so it must be assigned before any method that reads it is called.
        /// </summary>
        public DrawingItem()
        {
            

        }

		/// <summary>
		/// Initializes a new instance of the DrawingItem class.
		/// </summary>
		/// <param name="type">The type of drawing primitive</param>
		/// <param name="pStart">The initial point for flood fill</param>
		/// <param name="pEnd">The end boundary point of the primitive</param>
		/// <param name="lineColorPrimitive">The color of the primitive lines</param>
		/// <param name="fillColorPrimitive">The color of the primitive fill</param>
		/// <param name="lineColorLaserSpot">The color of the lines of the options' laser spots</param>
		/// <param name="fillColorLaserSpot">The color of the fills of the options' laser spots</param>
		/// <param name="pixelFilterDistance">The distance in pixels between flood nodes</param>
		public DrawingItem(drawingPrimitiveTypes type, PointF pStart, PointF pEnd, Color lineColorPrimitive, Color fillColorPrimitive, Color lineColorLaserSpot, Color fillColorLaserSpot, float pixelFilterDistance)
		{
			// This object is the factory for whichever primitive is created below. A null result
			// from it is turned into an exception in each branch.
			LicenseOptions.licenseOptions licenseOptions = new LicenseOptions.licenseOptions((int)LayersCalled.drawingItems);

			// Create the primitive
			if(type == drawingPrimitiveTypes.freehand)
			{
				// Freehand and sausage line seed the point list with pStart and skip
				// CalculatePoints. Circle, irSpot and rectangle instead call CalculatePoints to
				// derive their points from the two boundaries.
				Primitive = (DrawingPrimitive)licenseOptions.CreateLateBoundInstance(primitivesAssemblyName,freehandTypeName);
				if(Primitive != null)
				{
					Primitive.AddPoint(pStart);
					Primitive.StartBoundary = pStart;
					Primitive.EndBoundary = pEnd;
					Primitive.Type = type;
					Primitive.LineColor = lineColorPrimitive;
					Primitive.FillColor = fillColorPrimitive;
					// These assignments go through the lineColorLaser and fillColorLaser property
					// setters into the backing fields.
					lineColorLaser = lineColorLaserSpot;
					fillColorLaser = fillColorLaserSpot;
					Primitive.pixelFilterDistance = pixelFilterDistance;
				}
				else
				{
					throw new Exception("Drawing Primitive type not found");
				}
			}
			// The if blocks are independent, but type can equal only one value, so at most one of
			// them runs. A type none of them covers leaves Primitive null and throws nothing.
			if(type == drawingPrimitiveTypes.circle)
			{
				Primitive = (DrawingPrimitive)licenseOptions.CreateLateBoundInstance(primitivesAssemblyName,circleTypeName);
				if(Primitive != null)
				{
					Primitive.StartBoundary = pStart;
					Primitive.EndBoundary = pEnd;
					Primitive.Type = type;
					Primitive.LineColor = lineColorPrimitive;
					Primitive.FillColor = fillColorPrimitive;
					lineColorLaser = lineColorLaserSpot;
					fillColorLaser = fillColorLaserSpot;
					Primitive.pixelFilterDistance = pixelFilterDistance;
					Primitive.CalculatePoints();
				}
				else
				{
					throw new Exception("Drawing Primitive type not found");
				}
			}
			// An irSpot item is built from the circle type, but its line color comes from the
			// laser spot color rather than the primitive color.
			if(type == drawingPrimitiveTypes.irSpot)
			{
				Primitive = (DrawingPrimitive)licenseOptions.CreateLateBoundInstance(primitivesAssemblyName,circleTypeName);
				if(Primitive != null)
				{
					Primitive.StartBoundary = pStart;
					Primitive.EndBoundary = pEnd;
					Primitive.Type = type;
					Primitive.LineColor = lineColorLaserSpot;
					Primitive.FillColor = fillColorPrimitive;
					lineColorLaser = lineColorLaserSpot;
					fillColorLaser = fillColorLaserSpot;
					Primitive.pixelFilterDistance = pixelFilterDistance;
					Primitive.CalculatePoints();
				}
				else
				{
					throw new Exception("Drawing Primitive type not found");
				}
			}
			if(type == drawingPrimitiveTypes.rectangle)
			{
				Primitive = (DrawingPrimitive)licenseOptions.CreateLateBoundInstance(primitivesAssemblyName,rectangleTypeName);
				if(Primitive != null)
				{
					Primitive.StartBoundary = pStart;
					Primitive.EndBoundary = pEnd;
					Primitive.Type = type;
					Primitive.LineColor = lineColorPrimitive;
					Primitive.FillColor = fillColorPrimitive;
					lineColorLaser = lineColorLaserSpot;
					fillColorLaser = fillColorLaserSpot;
					Primitive.CalculatePoints();
				}
				else
				{
					throw new Exception("Drawing Primitive type not found");
				}
			}	
			// The sausage line is set up like freehand, and FillInLaserSpots later walks its point
			// list.
			if(type == drawingPrimitiveTypes.sausageline)
			{
				Primitive = (DrawingPrimitive)licenseOptions.CreateLateBoundInstance(primitivesAssemblyName,sausagelineTypeName);
				if(Primitive != null)
				{
					Primitive.AddPoint(pStart);
					Primitive.StartBoundary = pStart;
					Primitive.EndBoundary = pEnd;
					Primitive.Type = type;
					Primitive.LineColor = lineColorPrimitive;
					Primitive.FillColor = fillColorPrimitive;
					lineColorLaser = lineColorLaserSpot;
					fillColorLaser = fillColorLaserSpot;
					Primitive.pixelFilterDistance = pixelFilterDistance;
				}
				else
				{
					throw new Exception("Drawing Primitive type not found");
				}
			}
		}
		#endregion



        #region LaserSpot Calculations

		/// <summary>
		/// Calculates the x-coordinate that represents the center point that corresponds
		/// to the y-coordinate of the outer radius of dp1 starting where dp1's center is.
		/// </summary>
		/// <param name="dp1">The circle.</param>
		/// <param name="dp2">The other circle.</param>
		/// <param name="outerRadius">The outer radius that corresponds to the laser spot circle.</param>
		/// <param name="startingX">The x-coordinate that corresponds to the y-coordinate of dp1's center.</param>
		private double CalculateNewXFromTwoPointsAndRadius(DrawingPrimitive dp1, DrawingPrimitive dp2, double outerRadius, double startingX)
		{
			// theta is the angle of the line between the centers, measured from the center with
			// the smaller X. So cos(theta) is never negative and the radius is only ever added to
			// startingX. For example, centers (0,0) and (3,4) with radius 5 give cos(theta)=0.6,
			// and the result is startingX+3.
			double newX = startingX;
			double theta = 0;

			if(dp2.CenterPoint.X > dp1.CenterPoint.X)
				theta = Math.Atan2(dp2.CenterPoint.Y - dp1.CenterPoint.Y, dp2.CenterPoint.X - dp1.CenterPoint.X);
			else
				theta = Math.Atan2(dp1.CenterPoint.Y - dp2.CenterPoint.Y, dp1.CenterPoint.X - dp2.CenterPoint.X);
			// When the centers share a Y or an X, theta is forced to 0, so the full outer radius
			// is added.
			if(dp1.CenterPoint.Y == dp2.CenterPoint.Y || dp1.CenterPoint.X == dp2.CenterPoint.X)
				theta = 0;// reset the value of the theta
			newX += (outerRadius * Math.Cos(theta));

			return newX;
		}

		private double FindOverlappedCirclesTriangleArea(PointF p1, PointF p2, DrawingPrimitive dp1, DrawingPrimitive dp2, double slope, double coefficient)
		{
			// The base is the chord between p1 and p2, and (xs, ys) is its midpoint found on the
			// center line. The height is measured from that midpoint to dp1's outer circle along
			// the perpendicular, whose slope is -1/slope.
			double triangleBaseLength = Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) +
													(p2.Y - p1.Y) * (p2.Y - p1.Y));
			double xs = (p1.X + p2.X) / 2;
			double ys = slope * xs + coefficient;

			double newSlope = -1 / slope;
			double newCoefficient = ys - newSlope * xs;

			double triangleHeight = 0;

			// On a vertical center line, slope and newSlope are infinite or zero. So this branch
			// and the horizontal one rebuild the midpoint directly and solve the circle equation
			// along a single axis.
			if(p1.X == p2.X)
			{
				xs = p1.X;
				ys = (p1.Y + p2.Y) / 2;

				// triangle height will be the difference between xs and one of the intercepting points
				double a = 1;
				// This substitutes y=ys into dp1's circle equation to get a quadratic in x, takes
				// the larger root, and uses its distance from xs as the height.
				double b = -2 * dp1.CenterPoint.X;
				double c = (ys - dp1.CenterPoint.Y) * (ys - dp1.CenterPoint.Y) + 
							dp1.CenterPoint.X * dp1.CenterPoint.X - dp1.OuterRadius * dp1.OuterRadius;

				double x = (-b + Math.Sqrt(b * b - 4 * a * c)) / 2 * a;
				triangleHeight = Math.Abs(x - xs);
			}
			else if(p1.Y == p2.Y)
			{
				xs = (p1.X + p2.X) / 2;
				ys = p1.Y;

				// triangle height will be the difference between ys and one of the intercepting points
				double a = 1;
				// Example: dp1 at (0,0) and dp2 at (6,0), both with outer radius 5. Then p1=(5,0),
				// p2=(1,0), the base is 4 and xs=3. Here c=9-25=-16, y=4, so the height is 4 and
				// the method returns 16.
				double b = -2 * dp1.CenterPoint.Y;
				double c = (xs - dp1.CenterPoint.X) * (xs - dp1.CenterPoint.X) + 
							dp1.CenterPoint.Y * dp1.CenterPoint.Y - dp1.OuterRadius * dp1.OuterRadius;

				double y = (-b + Math.Sqrt(b * b - 4 * a * c)) / 2 * a;
				triangleHeight = Math.Abs(y - ys);
			}
			else
			{
				// find the x coordinate of the point that crosses the circle along a passing line
				// with the slope of newSlope and has the same y-intercept as the new line
				// starting from the starting point of the line segment in the case with no overlap.
				// the result is the height of the triangle formed by the line segment 
				// and the perpendicular line crossing the point of the circle.
				double a = 1 + newSlope * newSlope;
				// These coefficients come from substituting y=newSlope*x+newCoefficient into
				// (x-cx)²+(y-cy)²=r². Only the + root is taken, giving one crossing point.
				double b = -2 * dp1.CenterPoint.X + 2 * newSlope * (newCoefficient - dp1.CenterPoint.Y);
				double c = dp1.CenterPoint.X * dp1.CenterPoint.X + 
							(newCoefficient - dp1.CenterPoint.Y) * (newCoefficient - dp1.CenterPoint.Y) -
							dp1.OuterRadius * dp1.OuterRadius;

				double x = (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a);

                double y = newSlope * x + newCoefficient;
                triangleHeight = Math.Sqrt((xs - x) * (xs - x) +
                                      (ys - y) * (ys - y));
			}


			return triangleBaseLength * triangleHeight;// no /2 here because this area should be occupied twice
		}

		#endregion

		#region LaserSpot Operations
		
		/// <summary>
		/// A spot is rejected, with a false return, when the 30,000 cap is reached, when the
		/// optional overlap test finds a hit, or when the primitive's containment test fails. An
		/// accepted spot is always stored with type irSpot.
		/// </summary>
		public bool AddLaserSpot(float xcenter,float ycenter, float radius, float outerRadius, Color lineColor, Color fillColor, int irpower, int irduration, int uvpower, bool checkOverlap)
		{
			if(LaserSpots.Count >= 30000)//limit only 30,000 laser spots per item
			{
				return false;// do not add laser spots any more
			}

			if(checkOverlap && LaserSpotOverlap(xcenter, ycenter, outerRadius))
			{
				return false;//Laser spot is overlapped, ignore
			}

			// When the item itself is an irSpot, the containment test gets an inner radius of 0.
			// Every other shape passes the spot's real radius.
			float rad = (Primitive.Type == drawingPrimitiveTypes.irSpot?0:radius);
			if(Primitive.LaserSpotIsInside(xcenter,ycenter,rad,outerRadius))
			{
				DrawingPrimitive dp  = new DrawingPrimitive();

                dp.Type = drawingPrimitiveTypes.irSpot;
				dp.CenterPoint.X = xcenter;
				dp.CenterPoint.Y = ycenter;
				dp.Radius = radius;
				dp.OuterRadius = outerRadius;
				dp.LineColor = lineColor;
				dp.FillColor = fillColor;
				dp.IRPower = irpower;
				dp.IRDuration = irduration;
				dp.UVPower = uvpower;
				LaserSpots.Add(dp);
				_NumberLaserSpots = LaserSpots.Count;
				return true;
			}
			return false;
		}
		/// <summary>
		/// This overload copies the listed fields into a new DrawingPrimitive, so the caller's
		/// object is not stored in the list. Unlike the other overload, it keeps irSpot.Type.
		/// </summary>
		public bool AddLaserSpot(DrawingPrimitive irSpot, bool checkOverlap)
		{
			if(LaserSpots.Count >= 30000)//limit only 30,000 laser spots per item
			{
				return false;// do not add laser spots any more
			}
			float xcenter = irSpot.CenterPoint.X;
			float ycenter = irSpot.CenterPoint.Y;
			float radius = irSpot.Radius;
			float outerRadius = irSpot.OuterRadius;

			if(checkOverlap && LaserSpotOverlap(xcenter, ycenter, outerRadius))
			{
				return false;//Laser spot is overlapped, ignore
			}

			float rad = (Primitive.Type == drawingPrimitiveTypes.irSpot?0:radius);
			if(Primitive.LaserSpotIsInside(xcenter,ycenter,rad,outerRadius))
			{
				DrawingPrimitive dp  = new DrawingPrimitive();

				dp.Type = irSpot.Type;
				dp.CenterPoint.X = irSpot.CenterPoint.X;
				dp.CenterPoint.Y = irSpot.CenterPoint.Y;
				dp.Radius = irSpot.Radius;
				dp.OuterRadius = irSpot.OuterRadius;
				dp.LineColor = irSpot.LineColor;
				dp.FillColor = irSpot.FillColor;
				dp.IRPower = irSpot.IRPower;
				dp.IRDuration = irSpot.IRDuration;
				dp.UVPower = irSpot.UVPower;
				LaserSpots.Add(dp);
				_NumberLaserSpots = LaserSpots.Count;
				return true;
			}
			return false;
		}

        /// <summary>
        /// Only the 30,000 cap is checked here. There is no overlap or containment test, so a spot
        /// can lie outside the primitive or on top of another spot.
        /// </summary>
        public bool CreateLaserSpot(float xcenter, float ycenter, float radius, float outerRadius, Color lineColor, Color fillColor, int irpower, int irduration, int uvpower)
        {
            if (LaserSpots.Count >= 30000)//limit only 30,000 laser spots per item
            {
                return false;// do not add laser spots any more
            }

                DrawingPrimitive dp = new DrawingPrimitive();

                dp.Type = drawingPrimitiveTypes.irSpot;
                dp.CenterPoint.X = xcenter;
                dp.CenterPoint.Y = ycenter;
                dp.Radius = radius;
                dp.OuterRadius = outerRadius;
                dp.LineColor = lineColor;
                dp.FillColor = fillColor;
                dp.IRPower = irpower;
                dp.IRDuration = irduration;
                dp.UVPower = uvpower;
                LaserSpots.Add(dp);
                _NumberLaserSpots = LaserSpots.Count;
                return true;
        }	

		/// <summary>
		/// This removes every spot from fromIndex to the end. For example, with 10 spots and
		/// fromIndex 4, six are removed and indices 0 to 3 remain.
		/// </summary>
		public bool RemoveLaserSpots(int fromIndex)
		{
			if(fromIndex < 0 || fromIndex >= _NumberLaserSpots)
			{
				return false;
			}
			int numToRemove = LaserSpots.Count - fromIndex;
			LaserSpots.RemoveRange(fromIndex, numToRemove);
			_NumberLaserSpots = LaserSpots.Count;
			return true;
		}

		public bool RemoveLaserSpot(int index)
		{
			if(index < 0 || index >= _NumberLaserSpots)
			{
				return false;
			}
			// RemoveAt shifts the later spots down by one, so any index a caller saved from
			// FindLaserSpotIndexNearPoint is stale afterwards.
			LaserSpots.RemoveAt(index);
			_NumberLaserSpots = LaserSpots.Count;
			CalcCaptureArea();
			return true;
		}
		/// <summary>
		/// With an empty list, the capture area is known to be 0, so it is set directly rather than
		/// through CalcCaptureArea.
		/// </summary>
		public bool RemoveAllLaserSpots()
		{
			LaserSpots.Clear();
			_NumberLaserSpots = 0;
			_CaptureArea = 0;
			return true;
		}

		#endregion

		#region LaserSpot Calculations

        /// <summary>
        /// Used for line and circle primitives to find the overlap area
        /// between shapes made up of laser spot circles.
        /// </summary>
        /// <param name="dp1">The first laser spot circle.</param>
        /// <param name="dp2">The second laser spot circle.</param>
		public double CalculateLaserSpotOverlapArea(DrawingPrimitive dp1, DrawingPrimitive dp2)
		{
			// This is the slope and intercept of the line through both centers. When the X values
			// are equal, the float division yields an infinite or undefined value instead of
			// throwing, and the helpers' axis-aligned branches do not use it.
			double slope = (dp1.CenterPoint.Y - dp2.CenterPoint.Y) / (dp1.CenterPoint.X - dp2.CenterPoint.X);
			double coefficient = dp1.CenterPoint.Y - (slope * dp1.CenterPoint.X);

			// find the starting point and ending point of the area to be calculated.
			PointF p1;
			PointF p2;
			FindCircleHorizontalIntersectionPoints(out p1, out p2, dp1, dp2, slope, coefficient);
			return FindOverlappedCirclesTriangleArea(p1, p2, dp1, dp2, slope, coefficient);
		}

		/// <summary>
		/// Finds where the line through the two centers crosses the outer circles inside their overlap:
		/// p1 on dp1's outer circle toward dp2, p2 on dp2's outer circle toward dp1.
		/// </summary>
		private void FindCircleHorizontalIntersectionPoints(out PointF p1, out PointF p2, DrawingPrimitive dp1, DrawingPrimitive dp2, double slope, double coefficient)
		{
			// This does not read slope or coefficient. It steps along the unit vector between the
			// centers. Coincident centers make distance 0 and both points NaN.
			double dx = dp2.CenterPoint.X - dp1.CenterPoint.X;
			double dy = dp2.CenterPoint.Y - dp1.CenterPoint.Y;
			double distance = Math.Sqrt(dx * dx + dy * dy);

			// p1 lies outerRadius from dp1's center toward dp2, and p2 lies outerRadius from dp2's
			// center toward dp1. For example, centers (0,0) and (6,0) with radius 5 give p1=(5,0)
			// and p2=(1,0).
			p1 = new PointF((float)(dp1.CenterPoint.X + dp1.OuterRadius * dx / distance), (float)(dp1.CenterPoint.Y + dp1.OuterRadius * dy / distance));
			p2 = new PointF((float)(dp2.CenterPoint.X - dp2.OuterRadius * dx / distance), (float)(dp2.CenterPoint.Y - dp2.OuterRadius * dy / distance));
		}

        /// <summary>
        /// Checks whether a spot at the given center overlaps any existing laser spot,
        /// comparing the distance between centers with the sum of the outer radii.
        /// </summary>
		public bool LaserSpotOverlap(float xcenter, float ycenter, float outerRadius)
		{
			double distance;
			bool overlaps = false;
			int i = 0;
			DrawingPrimitive dp = null;
			int j = 0;
			// j walks the list positions, while i counts only the non-null entries seen. The loop
			// ends after _NumberLaserSpots real spots, or at the first overlap.
			while(i < _NumberLaserSpots)
			{
				if(LaserSpots[j] == null)
				{
					j++;
					continue;
				}
				else
				{
					i++;
					dp = (DrawingPrimitive)LaserSpots[j];
					distance = Math.Sqrt((dp.CenterPoint.X - xcenter) * (dp.CenterPoint.X - xcenter) +
										(dp.CenterPoint.Y - ycenter) * (dp.CenterPoint.Y - ycenter));

					// The comparison is strict, so circles that just touch do not overlap. Outer
					// radii 2 and 3 with centers 5 apart give 5<5, which is false.
					if(distance < dp.OuterRadius + outerRadius)
					{
						overlaps = true;
						break;
					}
				}
				j++;
			}
			
			return overlaps;
		}

		#endregion

		#region Primitive Operations

		public bool FillInLaserSpots(float radius, float outerRadius, Color lineColor, Color fillColor, int irpower, int irduration, int uvpower)
		{
			// TackingPoints is cleared even when the method returns early below.
			TackingPoints = false;

			if(Primitive.Type == drawingPrimitiveTypes.sausageline)
			{
				// With no points or a zero outer radius, the method places nothing and still
				// reports success.
				if(Primitive.Points.Count < 1 || outerRadius == 0)
				{
					return true;
				}

				// This is the squared spacing (2·outerRadius)², so spot centers are placed one
				// outer diameter apart and compared without a square root.
				double newDist = outerRadius*outerRadius*4;
				PointF newPoint = (PointF)Primitive.Points[0];
				double dist = 0;
				float x1 = newPoint.X;
				float y1 = newPoint.Y;
				float trix = 1;

				AddLaserSpot(x1,y1,radius, outerRadius, lineColor, fillColor, irpower, irduration, uvpower, false);
				for(int i=0; i< Primitive.NumberPoints; i++)
				{					
					newPoint = (PointF)Primitive.Points[i];
					dist = (newPoint.X - x1) * (newPoint.X - x1) + (newPoint.Y - y1) * (newPoint.Y - y1);
					// While the next point is farther than the spacing, the last spot moves
					// exactly one spacing toward it, since trix=2r/d. Each intermediate point is
					// inserted before the target, and i++ keeps the target as the current point.
					while(dist > newDist)
					{
						// Example: outerRadius 1, first point (0,0), next point (5,0). This places
						// spots at x=0, 2 and 4 and stops at distance 1, so the point at x=5 gets
						// no spot of its own.
						trix = (float)Math.Sqrt(newDist/dist);
						x1 = x1+trix*(newPoint.X-x1);
						y1 = y1+trix*(newPoint.Y-y1);
						PointF interPoint = new PointF(x1, y1);
						Primitive.Points.Insert(i++,interPoint);
					
						AddLaserSpot(x1,y1,radius,outerRadius, lineColor, fillColor, irpower, irduration, uvpower, false);
						dist = (newPoint.X - x1) * (newPoint.X - x1) + (newPoint.Y - y1) * (newPoint.Y - y1);
					}
				}
				return true;
			}
			// For every other shape, the boundary corners are ordered into a minimum corner (x,y)
			// and a maximum corner (X,Y) before the grid is tiled.
			float x,y,X,Y;
			if(Primitive.StartBoundary.X < Primitive.EndBoundary.X)
			{
				x = Primitive.StartBoundary.X;
				X = Primitive.EndBoundary.X;
			}
			else
			{
				x = Primitive.EndBoundary.X;
				X = Primitive.StartBoundary.X;
			}
			if(Primitive.StartBoundary.Y < Primitive.EndBoundary.Y)
			{
				y = Primitive.StartBoundary.Y;
				Y = Primitive.EndBoundary.Y;
			}
			else
			{
				y = Primitive.EndBoundary.Y;
				Y = Primitive.StartBoundary.Y;
			}

			// A zero or negative step would never advance the grid loops below.
			if(outerRadius <= 0)
			{
				return true;
			}

			// This tiles a grid with step 2·outerRadius from the minimum corner, with the upper
			// edges excluded. For example, x from 0 to 10 with outerRadius 2 gives columns 0, 4
			// and 8. The containment test inside AddLaserSpot decides which grid points become
			// spots.
			for(float xd = x; xd < X; xd += outerRadius*2)
			{
				for(float yd = y; yd < Y; yd += outerRadius*2)
				{
					AddLaserSpot(xd,yd,radius, outerRadius, lineColor, fillColor, irpower, irduration, uvpower, false);
				}
				// AddLaserSpot already refuses spots past the cap. This check after each column
				// just stops the remaining iterations.
				if(LaserSpots.Count >= 30000)//limit only 30,000 laser spots per item
				{
					break;
				}
			}
			return true;
		}
		#endregion

		#region Item Utilities

		/// <summary>
		/// Returns the raw list index of the first non-null spot whose inner Radius circle contains
		/// p, boundary included, or -1 if there is none. For example, a spot at (10,10) with radius
		/// 3 contains (12,12) because 4+4 ≤ 9.
		/// </summary>
		public int FindLaserSpotIndexNearPoint(PointF p)
		{
			int nearIndex = -1;
			int found = 0;
			DrawingPrimitive dp = null;
			int foundIndex = 0;
			while(found < _NumberLaserSpots)
			{
				if(LaserSpots[foundIndex] == null)
				{
					foundIndex++;
					continue;
				}
				else
				{
					found++;
					dp = (DrawingPrimitive)LaserSpots[foundIndex];
					if((dp.CenterPoint.X - p.X) * (dp.CenterPoint.X - p.X) + 
						(dp.CenterPoint.Y - p.Y) * (dp.CenterPoint.Y - p.Y) <= 
						dp.Radius * dp.Radius)
					{
						nearIndex = foundIndex;
						break;
					}
				}
				foundIndex++;
			}
			return nearIndex;
		}
		public void AdjustPointsAndSpots(float offsetx, float offsety)
		{
			int i;
			PointF point;
			if(Primitive != null)
			{
				Primitive.StartBoundary.X += offsetx;
				Primitive.StartBoundary.Y += offsety;
				Primitive.EndBoundary.X += offsetx;
				Primitive.EndBoundary.Y += offsety;
				// PointF is a struct, so each point is read into a copy, changed and written back.
				// Changing only the copy would leave the list unchanged.
				for(i=0; i < Primitive.NumberPoints; i++)
				{
					point = (PointF)Primitive.Points[i];
					point.X = point.X + offsetx;
					point.Y = point.Y + offsety;
					Primitive.Points[i] = point;
				}
				Primitive.CenterPoint.X = Primitive.CenterPoint.X + offsetx;
				Primitive.CenterPoint.Y = Primitive.CenterPoint.Y + offsety;
			}
			int foundItems = 0;
			DrawingPrimitive temp = null;
			i = 0;
			// This uses the same null-skipping walk as LaserSpotOverlap. Only each spot's
			// boundaries and center are shifted.
			while(foundItems < _NumberLaserSpots)
			{
				if(LaserSpots[i] == null)
				{
					i++;
					continue;
				}
				else
				{
					temp = (DrawingPrimitive)LaserSpots[i];
					temp.StartBoundary.X += offsetx;
					temp.StartBoundary.Y += offsety;
					temp.EndBoundary.X += offsetx;
					temp.EndBoundary.Y += offsety;
					temp.CenterPoint.X += offsetx;
					temp.CenterPoint.Y += offsety;
					foundItems++;
				}
				i++;
			}
		}
		/// <summary>
		/// The window is given by its center and size, so xs=100 with width=50 spans 75 to 125. The
		/// comparisons use &lt;= and &gt;=, so an item that only touches an edge counts as not
		/// visible.
		/// </summary>
		public bool ItemIsVisible(float xs, float ys, float width, float height)
		{
			// if the drawing item is not within the screen, return false
			float x =  xs - width/2;
			float X = xs + width/2;
			float y =  ys - height/2;
			float Y = ys + height/2;
			if(Math.Max(Primitive.StartBoundary.X, Primitive.EndBoundary.X) <= x)//to the left of the window
			{
				return false;
			}
			if(Math.Min(Primitive.StartBoundary.X, Primitive.EndBoundary.X) >= X)//to the right of the window
			{
				return false;
			}
			if(Math.Max(Primitive.StartBoundary.Y, Primitive.EndBoundary.Y) <= y)//to the top of the window
			{
				return false;
			}
			if(Math.Min(Primitive.StartBoundary.Y, Primitive.EndBoundary.Y) >= Y)//to the bottom of the window
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Here (xs, ys) is the top-left corner, not the center. The strict comparisons count an
		/// item that touches the area's edge as inside. Both this method and ItemIsVisible test for
		/// overlap, not full containment.
		/// </summary>
		public bool ItemIsInArea(float xs, float ys, float width, float height)
		{
			if(Math.Max(Primitive.StartBoundary.X, Primitive.EndBoundary.X) < xs)//to the left of the window
				return false;
			if(Math.Min(Primitive.StartBoundary.X, Primitive.EndBoundary.X) > xs + width)//to the right of the window
				return false;
			if(Math.Max(Primitive.StartBoundary.Y, Primitive.EndBoundary.Y) < ys)//to the top of the window
				return false;
			if(Math.Min(Primitive.StartBoundary.Y, Primitive.EndBoundary.Y) > ys + height)//to the bottom of the window
				return false;
			return true;
		}
		public float CalcCaptureArea()
		{
			if(LaserSpots.Count == 0)
			{
				_CaptureArea = 0;
				return 0;
			}
			// The primitive's own capture area is used first. When it is 0, the area becomes the
			// sum of πr² over each spot's inner radius, so three spots of radius 2 give about
			// 37.7.
			float area = Primitive.CalcCaptureArea();
			if(area == 0)
			{
				for (int i=0; i< LaserSpots.Count; i++)
				{
					DrawingPrimitive dp = (DrawingPrimitive)LaserSpots[i];
					area += dp.Radius * dp.Radius * (float)Math.PI;
				}
			}
			else
			{
				// For a sausage line, a nonzero primitive area is scaled by the first spot's
				// radius.
				if(Primitive.Type == drawingPrimitiveTypes.sausageline)
				{
					DrawingPrimitive dp = (DrawingPrimitive)LaserSpots[0];
					area *= dp.Radius;
				}
			}
			_CaptureArea = area;
			return area;
		}

		#endregion

		#region Item Properties
		/// <summary>
		/// Hidden from the property grid. FillInLaserSpots sets it to false.
		/// </summary>
		[
		Browsable(false) // For LCM use  
		]
		public bool TackingPoints
		{
			get
			{
				return _TackingPoints;
			}
			set
			{
				_TackingPoints = value;
			}
		}

		[
		CategoryAttribute("Attributes"),
		DescriptionAttribute("An LCM Only item will not be cut by UV laser"),
		ReadOnly(false),
		FormsUtils.DisplayName("LCM Only item"),
		PropertyOrder(0)
		]
		public bool LCMOnlyItem
		{
			get
			{
				return _LcmOnly;
			}
			set
			{
				_LcmOnly = value;
			}
		}

		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The status of this item such as cut, captured, etc.")
		]
		public drawingItemStatus Status
		{
			get
			{
				return _Status;
			}
			set
			{
				_Status = value;
			}
		}

		/// <summary>
		/// This is a read-only view for the grid. Only an exact captured value, or the capture flag
		/// with the cut bit cleared, maps to a specific state, and any other combination shows as
		/// noattempt.
		/// </summary>
		[
		FormsUtils.DisplayName("Capture Status"),
		CategoryAttribute("Attributes"),
		DescriptionAttribute("The capture status of this item"),
		PropertyOrder(3)
		]
		public ItemCaptureStatus CaptureStatus1
		{
			get
			{
				if(_CaptureStatus == drawingItemStatus.captured)
				{
					return ItemCaptureStatus.captured;
				}
				if(_CaptureStatus == (drawingItemStatus.capture & ~drawingItemStatus.cut))
				{
					return ItemCaptureStatus.captureincomplete;
				}
				return ItemCaptureStatus.noattempt;
			}
		}
		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The capture status of this item")
		]
		public drawingItemStatus CaptureStatus
		{
			get
			{
				return _CaptureStatus;
			}
			set
			{
				_CaptureStatus = value;
			}
		}

		/// <summary>
		/// This mirrors CaptureStatus1. It returns cut only for an exact cutcomplete, and
		/// cutincomplete only for the cut flag with the capture bit cleared.
		/// </summary>
		[
		FormsUtils.DisplayName("Cut Status"),
		CategoryAttribute("Attributes"),
		DescriptionAttribute("The cut status of this item"),
		PropertyOrder(4)
		]
		public ItemCutStatus CutStatus1
		{
			get
			{
				if(_CutStatus == drawingItemStatus.cutcomplete)
				{
					return ItemCutStatus.cut;
				}
				if(_CutStatus == (drawingItemStatus.cut & ~drawingItemStatus.capture))
				{
					return ItemCutStatus.cutincomplete;
				}
				return ItemCutStatus.noattempt;
			}
		}
		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The cut status of this item")
		]
		public drawingItemStatus CutStatus
		{
			get
			{
				return _CutStatus;
			}
			set
			{
				_CutStatus = value;
			}
		}
		/// <summary>
		/// The setter bypasses the list. A value larger than the number of non-null entries makes
		/// the scanning loops read past the end of LaserSpots.
		/// </summary>
		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The number of laser spots in this item")
		]
		public int NumberLaserSpots
		{
			get
			{
				return _NumberLaserSpots;
			}
			set
			{
				_NumberLaserSpots = value;
			}
		}
		/// <summary>
		/// The getter reads Primitive, so it needs a non-null Primitive. The setter updates both
		/// the primitive and the backing field.
		/// </summary>
		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The line color of this item")
		]
		public Color lineColorPrimitive
		{
			get
			{
				return Primitive.LineColor;
			}
			set
			{
				Primitive.LineColor  = value;
				_lineColorPrimitive = value;
			}
		}
		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The line color of the laser spots for this item")
		]
		public Color lineColorLaser
		{
			get
			{
				return _lineColorLaser;
			}
			set
			{
				_lineColorLaser = value;
			}
		}
		[
			Browsable(false),
			CategoryAttribute("Attributes"),
			DescriptionAttribute("The fill color of the laser spots for this item")
		]
		public Color fillColorLaser
		{
			get
			{
				return _fillColorLaser;
			}
			set
			{
				_fillColorLaser  = value;
			}
		}

		/// <summary>
		/// Recomputed on every read. With no spots it is 0 whatever the primitive holds. Otherwise
		/// the cut area is preferred, and the capture area is used when the cut area is 0.
		/// </summary>
		[
		ReadOnly(true),
		FormsUtils.DisplayName("Item Area"),
		CategoryAttribute("Attributes"),
		DescriptionAttribute("The total area captured in this item"),
		PropertyOrder(0)
		]
		public float Area
		{
			get
			{
				if(LaserSpots.Count == 0)
				{
					_Area = 0;
				}
				else
				{
					_Area = (CutArea == 0) ? CaptureArea : CutArea;
				}
				return _Area;
			}
		}

		/// <summary>
		/// Read straight from the primitive on each access, so it needs a non-null Primitive.
		/// </summary>
		[
		ReadOnly(true),
		FormsUtils.DisplayName("Item Cut Area"),
		CategoryAttribute("Attributes"),
		DescriptionAttribute("The total area enclosed by cutting points in this item"),
		PropertyOrder(2)
		]
		public float CutArea
		{
			get
			{
				return Primitive.Area;
			}
		}

		/// <summary>
		/// Holds the value last stored by CalcCaptureArea, RemoveAllLaserSpots or this setter. It
		/// is not recomputed when read.
		/// </summary>
		[
		ReadOnly(true),
		FormsUtils.DisplayName("Item Capture Area"),
		CategoryAttribute("Attributes"),
		DescriptionAttribute("The total area of all capture points in this item"),
		PropertyOrder(1)
		]
		public float CaptureArea
		{
			get
			{
				return _CaptureArea;
			}
			set
			{
				_CaptureArea = value;
			}
		}
		/// <summary>
		/// Plain storage. Nothing in this class assigns it apart from the setter.
		/// </summary>
		[
			Browsable(false)
		]
		public int ID
		{
			get
			{
				return _ID;
			}
			set
			{
				_ID = value;
			}
		}

		#endregion
	}
}
