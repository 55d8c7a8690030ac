using System;
using System.IO;
using System.Reflection;

namespace LicenseOptions
{
	/// <summary>
	/// Creates the optional parts of the program, late-bound, for a calling layer.
	/// </summary>
	public class licenseOptions
	{
		protected int _Layer;

		/// <summary>
		/// Initializes a new instance of the licenseOptions class.
		/// </summary>
		/// <param name="layer">The int of the calling layer</param>
		public licenseOptions(int layer)
		{
			_Layer = layer;
		}

		/// <summary>
		/// Loads the named assembly and creates an instance of the named type.
		/// </summary>
		/// <returns>The new instance, or null when the assembly or the type is not found</returns>
		public object CreateLateBoundInstance(string assemblyName, string typeName)
		{
			Type type;
			try
			{
				// Only a missing assembly file is caught; other load failures reach the caller.
				type = Assembly.Load(assemblyName).GetType(typeName);
			}
			catch(FileNotFoundException)
			{
				return null;
			}
			// GetType gives null for an unknown type name.
			if(type == null)
			{
				return null;
			}
			// The type needs a public parameterless constructor.
			return Activator.CreateInstance(type);
		}
	}
}
