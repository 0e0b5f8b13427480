/*
 * Declares an object-to-object converter with an object Replacement setting.
 */
namespace quatelor.Framework.ValueConverters
{
	public interface ICoreFilterNullConverter : ICoreValueConverter<object, object>
    {
        object Replacement
        {
            get;
            set;
        }
    }
}
