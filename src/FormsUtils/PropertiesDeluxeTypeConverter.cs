/*
 * Rebuilds an object's property list for a grid. Each property that carries the FormsUtils display
 * name is wrapped in a copy with the standard DisplayNameAttribute, so that DisplayName returns
 * that text. All properties are then ordered through a SortedList key.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace FormsUtils
{
	/// <summary>
	/// Gives a property grid the properties of a value under their FormsUtils.DisplayName
	/// texts, ordered by PropertyOrder and then by display name.
	/// </summary>
	public class PropertiesDeluxeTypeConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
			SortedList ordered = new SortedList();
			foreach(PropertyDescriptor property in properties)
			{
				PropertyDescriptor pd = property;
				DisplayNameAttribute displayName = (DisplayNameAttribute)pd.Attributes[typeof(DisplayNameAttribute)];
				if(displayName != null)
				{
					pd = TypeDescriptor.CreateProperty(value.GetType(), pd, new System.ComponentModel.DisplayNameAttribute(displayName.DisplayName));
				}
				PropertyOrderAttribute order = (PropertyOrderAttribute)pd.Attributes[typeof(PropertyOrderAttribute)];
				// The key pads the order to ten digits so that text order matches number order:
				// order 3 with "Cut Status" gives "0000000003Cut Status", and properties without
				// an order sort last. SortedList.Add throws on a repeated key.
				ordered.Add(string.Format("{0:D10}{1}", order == null ? int.MaxValue : order.Order, pd.DisplayName), pd);
			}
			string[] names = new string[ordered.Count];
			PropertyDescriptor[] descriptors = new PropertyDescriptor[ordered.Count];
			for(int i = 0; i < ordered.Count; i++)
			{
				descriptors[i] = (PropertyDescriptor)ordered.GetByIndex(i);
				names[i] = descriptors[i].Name;
			}
			// Sort(names) keeps the SortedList order, and the collection stores those names, so a
			// later Sort() with no arguments, as a grid makes, keeps the same order.
			return new PropertyDescriptorCollection(descriptors).Sort(names);
		}
	}
}
