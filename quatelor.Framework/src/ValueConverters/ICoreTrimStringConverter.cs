namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// TrimChars null trims white space.
	/// </summary>
	public interface ICoreTrimStringConverter : ICoreValueConverter<string, string>
	{
		char[] TrimChars { get; set; }

		bool Trim { get; set; }

		bool TrimStart { get; set; }

		bool TrimEnd { get; set; }
	}
}
