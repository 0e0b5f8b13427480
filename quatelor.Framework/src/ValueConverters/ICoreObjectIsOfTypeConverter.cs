using System;

namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Tells whether the value is of Type.
	/// </summary>
	public interface ICoreObjectIsOfTypeConverter : ICoreValueConverter<object, bool>
	{
		Type Type { get; set; }
	}
}
