/*
 * Declares a value converter from a bool to a bool.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreInvertBooleanConverter : ICoreValueConverter<bool, bool>
	{
	}
}
