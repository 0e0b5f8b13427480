/*
 * Declares a value converter from an int to a double.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInt32ToDoubleConverter : ICoreValueConverter<int, double>
	{
	}
}
