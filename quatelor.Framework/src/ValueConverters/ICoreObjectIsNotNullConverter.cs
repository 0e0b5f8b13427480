/*
 * Declares a value converter from any object to a bool.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreObjectIsNotNullConverter : ICoreValueConverter<object, bool>
	{
	}
}
