/*
 * Declares a value converter from a string to an int.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreStringLengthConverter : ICoreValueConverter<string, int>
	{
	}
}
