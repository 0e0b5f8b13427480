namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// Format is used where the value is formattable.
	/// </summary>
	public interface ICoreObjectToStringConverter : ICoreValueConverter<object, string>
	{
		string Format { get; set; }
	}
}
