namespace quatelor.Framework.ValueConverters
{
	/// <summary>
	/// StartIndex counts from the start and EndIndex from the end; -1 means unset.
	/// </summary>
	public interface ICoreSubStringConverter : ICoreValueConverter<string, string>
	{
		int StartIndex { get; set; }

		int Length { get; set; }

		int EndIndex { get; set; }
	}
}
