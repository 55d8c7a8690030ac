using System;

namespace CommonTypesParms
{
	/// <summary>
	/// The status of a drawing item; each member is its own bit so that they combine.
	/// </summary>
	[Flags]
	public enum drawingItemStatus
	{
		/// <summary>
		/// Each value is a distinct bit; overlapping values would make a combined status read as
		/// another member.
		/// </summary>
		capture = 1,
		cut = 2,
		captured = 4,
		cutcomplete = 8,
		informationFigure = 16
	}

	/// <summary>
	/// The kinds of drawing primitive.
	/// </summary>
	public enum drawingPrimitiveTypes
	{
		/// <summary>
		/// Invalid comes first, so it is 0 and the enum's default.
		/// </summary>
		Invalid,
		freehand,
		circle,
		irSpot,
		rectangle,
		sausageline
	}

	/// <summary>
	/// The layers that ask for licensed options.
	/// </summary>
	public enum LayersCalled
	{
		drawingItems
	}

	/// <summary>
	/// The capture status of an item as shown to the user.
	/// </summary>
	public enum ItemCaptureStatus
	{
		noattempt,
		captureincomplete,
		captured
	}

	/// <summary>
	/// The cut status of an item as shown to the user.
	/// </summary>
	public enum ItemCutStatus
	{
		noattempt,
		cutincomplete,
		cut
	}
}
