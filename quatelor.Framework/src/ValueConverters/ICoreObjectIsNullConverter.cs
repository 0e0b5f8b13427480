/*
 * Declares a value converter from any object to a bool.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreObjectIsNullConverter : ICoreValueConverter<object, bool>
	{
	}
}
