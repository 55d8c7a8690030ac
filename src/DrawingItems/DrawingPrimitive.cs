/*
 * Stores a drawn shape: boxed PointF vertices in Points, a bounding box, colours, radii, power and
 * duration settings, and a cached area, with virtual hooks for subclasses. RecalcBoundaries
 * derives StartBoundary and EndBoundary from Points. LaserSpotIsInside needs those bounds to be
 * current, because it rejects a spot against them before running its even-odd crossing test.
 * CalcCutArea computes the shoelace area of Points and stores it in _Area, which Area returns. The
 * base AddPoint, ClosePrimitive, CalculatePoints, RemovePoint, RemoveAllPoints and CalcCaptureArea
 * do nothing or return fixed values.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using CommonTypesParms;

namespace DrawingItems
{
    [Serializable]
	public class DrawingPrimitive
	{
        public PointF CenterPoint = new PointF();
        /// <summary>
        /// StartBoundary holds the minimum X and Y of Points and EndBoundary the maximum, as
        /// RecalcBoundaries sets them; they are fields, so their X and Y can be assigned in place.
        /// </summary>
        public PointF StartBoundary = new PointF();
        public PointF EndBoundary = new PointF();

        protected drawingItemStatus _Status = drawingItemStatus.informationFigure;
		protected drawingPrimitiveTypes _Type = drawingPrimitiveTypes.Invalid;

		protected Color _FillColor = Color.Red;
		protected Color _LineColor = Color.Red;

        protected float _Radius = 0;
        protected float _OuterRadius = 0;

        protected int _NumberPoints = 0;
        protected int _IRPower = 1;
        protected int _IRDuration = 10;
        protected int _UVPower = 1;

        protected float _Area = 0;

        /// <summary>
        /// Every reader casts entries to PointF, so any other element type throws
        /// InvalidCastException when read.
        /// </summary>
        public ArrayList Points = new ArrayList();

        /// <summary>
        /// Compared against by NewPointLessThanFilterDistance; at the default 0, no distance is
        /// less, so that check returns false.
        /// </summary>
        public float pixelFilterDistance = 0;
        public int LaserSpotIndex = 0;

		public DrawingPrimitive()
		{
		}
  
        [
        CategoryAttribute("Attributes"),
        Description("The drawing item status of the primitive")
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

		[
		Description("The type of the primitive"),
		CategoryAttribute("Attributes")
		]
		public drawingPrimitiveTypes Type
		{
			get
			{
				return _Type;
			}
			set
			{
				_Type = value;
			}
		}

        [
        CategoryAttribute("Attributes"),
        Description("The fill color of the primitive")
        ]
		public Color FillColor
		{
			get
			{
                return _FillColor;
			}
			set
			{
				//set the backing stored value
                _FillColor = value;
			}
		}

        [
        Description("The line color of the primitive"),
        CategoryAttribute("Attributes")
        ]
		public Color LineColor
		{
			get
			{
				return _LineColor;
			}
			set
			{
				//set the backing stored value
				_LineColor = value;
			}
		}

		[
		CategoryAttribute("Attributes"),
		Description("The radius of the primitive")
		]
		public float Radius
		{
			get
			{
				return _Radius;
			}
			set
			{
				_Radius = value;
			}
		}

        [
        CategoryAttribute("Attributes"),
        Description("The distance from center point, past the boundary of the primitive")
        ]
        public float OuterRadius
        {
            get
            {
                return _OuterRadius;
            }
            set
            {
                _OuterRadius = value;
            }
        }

        [
        Description("The number of points in this primitive"),
        CategoryAttribute("Attributes")
        ]
        public int NumberPoints
        {
            get
            {
                // The stored count is resynced to Points.Count on each read, so a value given to
                // the setter lasts only until the next get.
                if (_NumberPoints != Points.Count)
                    _NumberPoints = Points.Count;

                return _NumberPoints;
            }
            set
            {
                _NumberPoints = value;
            }
        }

        [
    CategoryAttribute("Attributes"),
    Description("The IR power setting (range:01-99)")
    ]
        public int IRPower
        {
            get
            {
                return _IRPower;
            }
            set
            {
                // Any int is stored; the range in the description is not checked here.
                _IRPower = value;
            }
        }
        

        [
        Description("The IR pulse duration in milliseconds (range:01-1024)"),
        CategoryAttribute("Attributes")
        ]
        public int IRDuration
        {
            get
            {
                return _IRDuration;
            }
            set
            {
                _IRDuration = value;
            }
        }

        [
        Description("The UV power setting (range:01-255)"),
        CategoryAttribute("Attributes")
        ]
        public int UVPower
        {
            get
            {
                return _UVPower;
            }
            set
            {
                _UVPower = value;
            }
        }

        
        [
        CategoryAttribute("Attributes"),
        Description("The total area of this primitive")
        ]
        public float Area
        {
            get
            {
                return _Area;
            }
            set
            {
                _Area= value;
            }
        }

        /// <summary>
        /// Base hooks do nothing; shape types override them to build and edit Points.
        /// </summary>
        public virtual void AddPoint(PointF p)
        { }
        public virtual void ClosePrimitive(int closeDistancePixels, float reversescale)
        { }

        public virtual void CalculatePoints()
        { }

        public virtual bool RemovePoint(int index)
        {
            return true;
        }

        public virtual bool RemoveAllPoints()
        {
            return true;
        }

        
        /// <summary>
        /// Only the centre x,y is tested against the polygon; outerRadius widens just the box
        /// check, which treats the spot as a square of half-side outerRadius.
        /// </summary>
        public virtual bool LaserSpotIsInside(float x, float y, float radius, float outerRadius)
        {
            
            bool result = false;

            if (((x - outerRadius) < StartBoundary.X) ||
                ((x + outerRadius) > EndBoundary.X) ||
                ((y - outerRadius) < StartBoundary.Y) ||
                ((y + outerRadius) > EndBoundary.Y))
            {
                return (false);
            }

            PointF pointA;
            float a;
            // Starting pointB at the last vertex makes the first edge run from the last point to
            // the first, which closes the polygon.
            PointF pointB = (PointF)Points[Points.Count - 1];
            
            for (int i = 0; i < Points.Count; i++)
            {
                pointA = (PointF)Points[i];

                // a is the cross product of edge B→A with B→(x,y), so its sign tells which side of
                // the edge the point lies on.
                a = ((y - pointB.Y) * (pointA.X - pointB.X)) -
                    ((x - pointB.X) * (pointA.Y - pointB.Y));

                // Edges are half-open in Y, so a vertex at exactly y is counted once. Square
                // (0,0),(10,0),(10,10),(0,10) with point (5,5): only edge (0,10)→(0,0) toggles
                // (a=50>0), and the result is true.
                if (pointB.Y <= y)
                {
                    if (pointA.Y > y)
                    {
                        if (a < 0)
                            result = !result;
                    }
                }
                else
                {
                    if (pointA.Y <= y)
                    {
                        if (a > 0)
                            result = !result;
                    }
                }

                pointB = pointA;
            }

            return result;
        }

        public virtual float CalcCutArea()
        {
            // The computed value replaces the cached area that Area returns.
            _Area = CalcCutArea(Points);
            return _Area;
        }

        public virtual float CalcCaptureArea()
        {
            // The base returns 0 and leaves _Area unchanged.
            return 0;
        }

        public virtual void RecalcBoundaries()
        {
            // Needs at least one point; an empty Points throws ArgumentOutOfRangeException.
            StartBoundary = (PointF)Points[0];
            EndBoundary = (PointF)Points[0];

            for (int i = 1; i < Points.Count; i++)
            {
                PointF pointA = (PointF)Points[i];

                // The else is enough because the minimum never exceeds the maximum, so one value
                // cannot fall below the first and above the second.
                if (pointA.X < StartBoundary.X)
                    StartBoundary.X = pointA.X;
                else if (pointA.X > EndBoundary.X)
                    EndBoundary.X = pointA.X;

                if (pointA.Y < StartBoundary.Y)
                    StartBoundary.Y = pointA.Y;
                else if (pointA.Y > EndBoundary.Y)
                    EndBoundary.Y = pointA.Y;
            } 
        }

        protected bool NewPointLessThanFilterDistance(PointF newPoint, PointF lastPoint)
        {
            double newDistance = Math.Sqrt(((newPoint.X - lastPoint.X) *
                                            (newPoint.X - lastPoint.X)) +
                                            ((newPoint.Y - lastPoint.Y) *
                                            (newPoint.Y - lastPoint.Y)));
            // A NaN distance counts as not close, so the point is kept.
            if (!double.IsNaN(newDistance))
            {
                if ((float)newDistance < pixelFilterDistance)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        protected float CalcCutArea(ArrayList points)
        {
            // find size of polygon
            //
            // This shoelace algorithm is O(n).
			int i,j;
			double area = 0;

			for (i=0;i<points.Count;i++)
			{
				// The modulo wraps the last index to 0 so that the closing edge is summed; an
				// empty list skips the loop and gives 0.
				j = (i+1) % points.Count;
				area += ((PointF)points[i]).X * ((PointF)points[j]).Y;
				area -= ((PointF)points[i]).Y * ((PointF)points[j]).X;
			}
			// Abs makes the result independent of winding. For the 10×10 square the terms are
			// 0+100+100+0=200, so the area is 100.
			area = Math.Abs(area/2); // times the scale, but this happens after

			return (float)area;  // return area in pixels^2
        }

	}
}
