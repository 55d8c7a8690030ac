using System;

namespace FormsUtils
{
	/// <summary>
	/// The name under which a property grid shows a property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayNameAttribute : Attribute
	{
		private string _DisplayName;

		/// <summary>
		/// PropertiesDeluxeTypeConverter turns this into
		/// System.ComponentModel.DisplayNameAttribute, which a grid reads.
		/// </summary>
		public DisplayNameAttribute(string displayName)
		{
			_DisplayName = displayName;
		}

		public string DisplayName
		{
			get
			{
				return _DisplayName;
			}
		}
	}

	/// <summary>
	/// The place of a property in a property grid, lowest first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		private int _Order;

		/// <summary>
		/// Properties without this attribute sort as int.MaxValue, after every smaller order.
		/// </summary>
		public PropertyOrderAttribute(int order)
		{
			_Order = order;
		}

		public int Order
		{
			get
			{
				return _Order;
			}
		}
	}
}
