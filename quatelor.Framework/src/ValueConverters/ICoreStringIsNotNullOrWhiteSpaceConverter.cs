/*
 * Declares a value converter from a string to a bool.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreStringIsNotNullOrWhiteSpaceConverter : ICoreValueConverter<string, bool>
	{
	}
}
